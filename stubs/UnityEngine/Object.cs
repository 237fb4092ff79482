// Stand-in for UnityEngine (Unity 4): the object model. Object, GameObject, Component, Transform,
// Behaviour and MonoBehaviour keep what the scripts set; Engine.cs runs their lifecycle and frames.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b))
			{
				return IsNull(a) && IsNull(b);
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static void Destroy(Object obj)
		{
			Engine.Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			Engine.Destroy(obj, t);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// The rotation argument is ignored, unlike Unity, which gives the copy that rotation.
			return Engine.Instantiate(original, position);
		}

		internal Object ShallowCopy()
		{
			return (Object)MemberwiseClone();
		}

		public override string ToString()
		{
			// This gives the bare name, while Unity's ToString adds the type in parentheses after
			// it.
			return name;
		}
	}

	public sealed class GameObject : Object
	{
		/// <summary>
		/// Any string is accepted as a tag here, while Unity throws when a tag that is not defined
		/// is set.
		/// </summary>
		public string tag = "Untagged";
		internal bool active = true;
		internal bool asset;
		internal List<Component> components = new List<Component>();
		Transform t;

		public GameObject(string name) : this(name, true)
		{
		}

		internal GameObject(string name, bool withTransform)
		{
			this.name = name;
			if (withTransform)
			{
				AddComponent<Transform>();
			}
			Engine.objects.Add(this);
		}

		public Transform transform
		{
			get { return t; }
			internal set { t = value; }
		}

		public bool activeSelf
		{
			get { return active; }
		}

		public bool activeInHierarchy
		{
			get { return active && (t.parent == null || t.parent.gameObject.activeInHierarchy); }
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		internal Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			foreach (Type required in c.Requires())
			{
				if (GetComponent(required) == null)
				{
					AddComponent(required);
				}
			}
			c.gameObject = this;
			components.Add(c);
			if (c is Transform)
			{
				t = (Transform)c;
			}
			Engine.Added(c);
			return c;
		}

		internal Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c) && !c.destroyed)
				{
					return c;
				}
			}
			return null;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public void SetActive(bool value)
		{
			Engine.SetActive(this, value);
		}

		public bool CompareTag(string tag)
		{
			return this.tag == tag;
		}

		public Rigidbody rigidbody
		{
			get { return GetComponent<Rigidbody>(); }
		}

		public Collider collider
		{
			get { return GetComponent<Collider>(); }
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public Animation animation
		{
			get { return GetComponent<Animation>(); }
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject o in Engine.objects)
			{
				// Only a whole-name match counts here, while Unity's Find also accepts a hierarchy
				// path with slashes.
				if (!o.destroyed && !o.asset && o.name == name && o.activeInHierarchy)
				{
					return o;
				}
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject o in Engine.objects)
			{
				// A tag that is not defined gives null in this stub, unlike Unity, which throws.
				if (!o.destroyed && !o.asset && o.tag == tag && o.activeInHierarchy)
				{
					return o;
				}
			}
			return null;
		}

		// How the engine, tk2d buttons, iTween callbacks and the host reach a script's method by name.
		public void SendMessage(string methodName)
		{
			Engine.SendMessage(this, methodName, null);
		}

		public void SendMessage(string methodName, object value)
		{
			Engine.SendMessage(this, methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public Rigidbody rigidbody
		{
			get { return gameObject.rigidbody; }
		}

		public Collider collider
		{
			get { return gameObject.collider; }
		}

		public Renderer renderer
		{
			get { return gameObject.renderer; }
		}

		public Animation animation
		{
			get { return gameObject.animation; }
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		public bool CompareTag(string tag)
		{
			return gameObject.CompareTag(tag);
		}

		// Components this one brings along when added, as Unity's RequireComponent does.
		internal virtual Type[] Requires()
		{
			return Type.EmptyTypes;
		}

		// Called on the copy that Instantiate makes, after its references point at the copy.
		internal virtual void Cloned()
		{
		}

		// Called once a frame while the object is active.
		internal virtual void Tick(float dt)
		{
		}
	}

	public class Transform : Component
	{
		Transform parentT;
		internal List<Transform> children = new List<Transform>();
		Vector3 localPos;
		Vector3 localEuler;
		Vector3 localScl = new Vector3(1f, 1f, 1f);

		// Setting the parent keeps the world position, as Unity does.
		public Transform parent
		{
			get { return parentT; }
			set
			{
				Vector3 p = position;
				Vector3 e = eulerAngles;
				if (parentT != null)
				{
					parentT.children.Remove(this);
				}
				parentT = value;
				if (value != null)
				{
					value.children.Add(this);
				}
				position = p;
				eulerAngles = e;
			}
		}

		public Vector3 localPosition
		{
			get { return localPos; }
			set { localPos = value; }
		}

		public Vector3 localScale
		{
			get { return localScl; }
			set { localScl = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return localEuler; }
			set { localEuler = Normalize(value); }
		}

		// Rotations compose by adding Euler angles: exact for the z-axis turns of a 2D game.
		public Vector3 eulerAngles
		{
			get { return parentT == null ? localEuler : Normalize(parentT.eulerAngles + localEuler); }
			set { localEuler = Normalize(parentT == null ? value : value - parentT.eulerAngles); }
		}

		internal Vector3 lossyScale
		{
			get { return parentT == null ? localScl : Vector3.Scale(parentT.lossyScale, localScl); }
		}

		public Vector3 position
		{
			get { return parentT == null ? localPos : parentT.TransformPoint(localPos); }
			set { localPos = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}

		internal Vector3 TransformPoint(Vector3 p)
		{
			return position + Rotate(eulerAngles, Vector3.Scale(lossyScale, p), false);
		}

		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale;
			Vector3 r = Rotate(eulerAngles, p - position, true);
			return new Vector3(s.x == 0 ? 0 : r.x / s.x, s.y == 0 ? 0 : r.y / s.y, s.z == 0 ? 0 : r.z / s.z);
		}

		public void Translate(Vector3 translation)
		{
			position = position + Rotate(eulerAngles, translation, false);
		}

		public void Translate(float x, float y, float z)
		{
			Translate(new Vector3(x, y, z));
		}

		public void Rotate(Vector3 eulerAngles)
		{
			localEulerAngles = localEuler + eulerAngles;
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Vector3 k = axis.normalized;
			Vector3 v = position - point;
			float a = angle * Mathf.Deg2Rad;
			float c = (float)Math.Cos(a);
			float s = (float)Math.Sin(a);
			float d = k.x * v.x + k.y * v.y + k.z * v.z;
			Vector3 cross = new Vector3(k.y * v.z - k.z * v.y, k.z * v.x - k.x * v.z, k.x * v.y - k.y * v.x);
			position = point + v * c + cross * s + k * (d * (1 - c));
			eulerAngles = eulerAngles + k * angle;
		}

		static Vector3 Normalize(Vector3 e)
		{
			return new Vector3(Mathf.Repeat(e.x, 360f), Mathf.Repeat(e.y, 360f), Mathf.Repeat(e.z, 360f));
		}

		// Unity turns about z, then x, then y.
		static Vector3 Rotate(Vector3 euler, Vector3 v, bool inverse)
		{
			float sign = inverse ? -1f : 1f;
			if (!inverse)
			{
				v = Turn(v, 2, euler.z);
				v = Turn(v, 0, euler.x);
				return Turn(v, 1, euler.y);
			}
			v = Turn(v, 1, sign * euler.y);
			v = Turn(v, 0, sign * euler.x);
			return Turn(v, 2, sign * euler.z);
		}

		static Vector3 Turn(Vector3 v, int axis, float degrees)
		{
			if (degrees == 0f)
			{
				return v;
			}
			float a = degrees * Mathf.Deg2Rad;
			float c = (float)Math.Cos(a);
			float s = (float)Math.Sin(a);
			switch (axis)
			{
				case 0: return new Vector3(v.x, v.y * c - v.z * s, v.y * s + v.z * c);
				case 1: return new Vector3(v.x * c + v.z * s, v.y, -v.x * s + v.z * c);
				default: return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
			}
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled != value)
				{
					isEnabled = value;
					Engine.EnabledChanged(this);
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		internal bool live;

		internal override void Cloned()
		{
			awoken = false;
			started = false;
			live = false;
		}

		/// <summary>
		/// These return nothing, unlike Unity's StartCoroutine, which returns a Coroutine that can
		/// be yielded on.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			Engine.StartCoroutine(this, routine, null);
		}

		public void StartCoroutine(string methodName)
		{
			Engine.StartCoroutine(this, (IEnumerator)Engine.Call(this, methodName, null, false), methodName);
		}

		public void StopCoroutine(string methodName)
		{
			Engine.StopCoroutines(this, methodName);
		}

		public void Invoke(string methodName, float time)
		{
			Engine.Invoke(this, methodName, time, -1f);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.Invoke(this, methodName, time, repeatRate);
		}

		public void CancelInvoke(string methodName)
		{
			Engine.CancelInvoke(this, methodName);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}
}
