// Stand-in for UnityEngine (Unity 4): the built-in components and assets. No physics is simulated
// (a Rigidbody keeps its velocity, AddForce changes it, nothing moves or collides: the host or a test
// sends OnCollision*/OnTrigger* messages); nothing is drawn or heard: renderers, text meshes, particles,
// animations and audio sources keep their values so the scripts' results can be read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force,
		Acceleration,
		Impulse,
		VelocityChange
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; }

		/// <summary>
		/// Mass is ignored here: Force and Acceleration both add force times deltaTime, and Impulse
		/// and VelocityChange add the force, all at once. Unity divides Force and Impulse by the
		/// mass and applies them in its next physics step.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic)
			{
				return;
			}
			if (mode == ForceMode.Force || mode == ForceMode.Acceleration)
			{
				force = force * Time.deltaTime;
			}
			velocity = velocity + force;
		}
	}

	public class HingeJoint : Component
	{
	}

	public class Collider : Component
	{
		public bool enabled { get; set; }

		public Collider()
		{
			enabled = true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; }
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
	}

	public class Collision
	{
		// What the physics engine would hand over when this object hits another.
		public Collision(GameObject other)
		{
			gameObject = other;
		}

		public GameObject gameObject { get; private set; }

		public Rigidbody rigidbody
		{
			get { return gameObject.rigidbody; }
		}

		public Transform transform
		{
			get { return gameObject.transform; }
		}
	}

	public struct RaycastHit
	{
		public Rigidbody rigidbody { get; internal set; }
	}

	public static class Physics
	{
		// Nothing is simulated, so a ray hits nothing.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			return false;
		}
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		/// <summary>
		/// The width and height are dropped here; Unity's Texture2D keeps them.
		/// </summary>
		public Texture2D(int width, int height)
		{
		}
	}

	public class Material : Object
	{
		public Color color = new Color(1f, 1f, 1f, 1f);
		public Texture mainTexture { get; set; }
		Dictionary<string, float> floats = new Dictionary<string, float>();

		public void SetFloat(string propertyName, float value)
		{
			floats[propertyName] = value;
		}

		public float GetFloat(string propertyName)
		{
			float v;
			return floats.TryGetValue(propertyName, out v) ? v : 0f;
		}

		internal Material Copy()
		{
			Material m = (Material)ShallowCopy();
			m.floats = new Dictionary<string, float>(floats);
			return m;
		}
	}

	public class Renderer : Component
	{
		Material mat;

		public bool enabled { get; set; }

		public Renderer()
		{
			enabled = true;
		}

		public Material material
		{
			get
			{
				if (mat == null)
				{
					mat = new Material();
				}
				return mat;
			}
			set { mat = value; }
		}

		internal override void Cloned()
		{
			if (mat != null)
			{
				mat = mat.Copy();
			}
		}
	}

	public class LineRenderer : Renderer
	{
		Vector3[] positions = new Vector3[2];

		public void SetPosition(int index, Vector3 position)
		{
			positions[index] = position;
		}

		public Vector3 GetPosition(int index)
		{
			return positions[index];
		}

		internal override void Cloned()
		{
			base.Cloned();
			positions = (Vector3[])positions.Clone();
		}
	}

	public class TrailRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Color color { get; set; }
	}

	public class TextMesh : Component
	{
		public string text { get; set; }
		public Color color { get; set; }
		public int fontSize { get; set; }

		internal override Type[] Requires()
		{
			return new Type[] { typeof(Renderer) };
		}
	}

	public enum ParticleSystemSimulationSpace
	{
		Local,
		World
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public bool loop { get; set; }
		public float startSize { get; set; }
		public ParticleSystemSimulationSpace simulationSpace { get; set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public class AnimationState
	{
		internal bool playing;
		public float speed = 1f;
		public float time;
		// How long the clip runs; no clip data ships, so the scene builder sets it (one second if not).
		public float length = 1f;
	}

	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		string first;

		/// <summary>
		/// An unknown name creates a new one-second state here, whereas Unity returns null.
		/// </summary>
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(name, out s))
				{
					s = new AnimationState();
					states[name] = s;
					if (first == null)
					{
						first = name;
					}
				}
				return s;
			}
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in states.Values)
				{
					if (s.playing)
					{
						return true;
					}
				}
				return false;
			}
		}

		// Plays the default clip: the first one the object has.
		public bool Play()
		{
			return Play(first ?? "Default");
		}

		/// <summary>
		/// Returns true even for a name never seen, creating its state, whereas Unity returns false
		/// when the clip is missing.
		/// </summary>
		public bool Play(string animation)
		{
			AnimationState target = this[animation];
			foreach (AnimationState s in states.Values)
			{
				if (s != target && s.playing)
				{
					s.playing = false;
					s.time = 0f;
				}
			}
			target.playing = true;
			return true;
		}

		public void Stop(string name)
		{
			AnimationState s = this[name];
			s.playing = false;
			s.time = 0f;
		}

		internal override void Tick(float dt)
		{
			if (!enabled)
			{
				return;
			}
			foreach (AnimationState s in states.Values)
			{
				if (s.playing)
				{
					s.time += dt * s.speed;
					if (s.time >= s.length)
					{
						s.playing = false;
						s.time = 0f;
					}
				}
			}
		}

		internal override void Cloned()
		{
			Dictionary<string, AnimationState> copy = new Dictionary<string, AnimationState>();
			foreach (KeyValuePair<string, AnimationState> s in states)
			{
				AnimationState c = new AnimationState();
				c.speed = s.Value.speed;
				c.length = s.Value.length;
				copy[s.Key] = c;
			}
			states = copy;
		}
	}

	public class Camera : Behaviour
	{
		// The screen the touch positions are given in, in pixels.
		internal const float pixelWidth = 960f;
		internal const float pixelHeight = 640f;

		public float orthographicSize = 5f;

		// The first enabled camera tagged "MainCamera".
		public static Camera main
		{
			get
			{
				GameObject o = GameObject.FindGameObjectWithTag("MainCamera");
				return o == null ? null : o.GetComponent<Camera>();
			}
		}

		/// <summary>
		/// Assumes an unrotated orthographic camera on a fixed 960 by 640 screen; Unity uses the
		/// camera's own projection, rotation and screen size.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 p = transform.position;
			return new Vector3(p.x + (position.x / pixelWidth - 0.5f) * 2f * orthographicSize * pixelWidth / pixelHeight,
				p.y + (position.y / pixelHeight - 0.5f) * 2f * orthographicSize, p.z + position.z);
		}
	}

	public class AudioClip : Object
	{
		// A blank clip of the given length: no sound data ships.
		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}

		public float length { get; private set; }
	}

	public class AudioSource : Behaviour
	{
		float played;

		public AudioClip clip { get; set; }
		public bool isPlaying { get; private set; }
		public bool loop { get; set; }
		public bool playOnAwake { get; set; }
		/// <summary>
		/// Starts at 0 here, while a new Unity AudioSource has a volume of 1.
		/// </summary>
		public float volume { get; set; }

		public void Play()
		{
			played = 0f;
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}

		internal override void Tick(float dt)
		{
			played += dt;
			if (isPlaying && !loop && (clip == null || played >= clip.length))
			{
				isPlaying = false;
			}
		}
	}

	public class TextAsset : Object
	{
		internal TextAsset(string text)
		{
			this.text = text;
		}

		public string text { get; private set; }
	}
}
