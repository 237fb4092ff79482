// Stand-in for iTween: a small working replacement with only the calls and hash keys src uses. Each tween
// is a hidden component on the target that advances by Time.deltaTime in its Update, sets the exact end
// value when done, then sends oncomplete and removes itself. Values are read when the tween starts (after
// its delay); int values count as floats; callbacks go by SendMessage. With no easetype a tween eases out
// exponentially, as iTween's default (easeOutExpo) does. As in iTween, a move, scale, fade or shake that
// starts replaces one of the same kind still running on the object (value tweens run side by side).
using System;
using System.Collections;
using UnityEngine;

public static class iTween
{
	public enum EaseType
	{
		linear,
		easeOutQuad,
		easeInBack
	}

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			h[args[i]] = args[i + 1];
		}
		return h;
	}

	// Keys: x, y or position (Vector3); time or speed (units per second); islocal; delay; easetype;
	// oncomplete, oncompletetarget.
	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, iTweenRunner.Kind.Move, args);
	}

	// Keys: scale (Vector3) or y; time or speed; delay; easetype; oncomplete, oncompletetarget. On localScale.
	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, iTweenRunner.Kind.Scale, args);
	}

	// Keys: from, to, time, delay, easetype; onupdate (sent the value), onupdatetarget; oncomplete.
	public static void ValueTo(GameObject target, Hashtable args)
	{
		Launch(target, iTweenRunner.Kind.Value, args);
	}

	// The alpha of the object's renderer.material.color.
	public static void FadeTo(GameObject target, float alpha, float time)
	{
		Launch(target, iTweenRunner.Kind.Fade, Hash("alpha", alpha, "time", time));
	}

	// Shakes the position by a random offset within amount, shrinking to none, then puts it back.
	public static void ShakePosition(GameObject target, Vector3 amount, float time)
	{
		Launch(target, iTweenRunner.Kind.Shake, Hash("amount", amount, "time", time));
	}

	// Stops where they are, without going to the end.
	public static void Stop(GameObject target)
	{
		Stop(target, false);
	}

	public static void Stop(GameObject target, bool includechildren)
	{
		if (target == null)
		{
			return;
		}
		foreach (Component c in target.components)
		{
			iTweenRunner r = c as iTweenRunner;
			if (r != null && !r.done)
			{
				r.Halt();
			}
		}
		if (includechildren)
		{
			foreach (Transform child in target.transform.children)
			{
				Stop(child.gameObject, true);
			}
		}
	}

	public static int Count(GameObject target)
	{
		int n = 0;
		if (target != null)
		{
			foreach (Component c in target.components)
			{
				iTweenRunner r = c as iTweenRunner;
				if (r != null && !r.done)
				{
					n++;
				}
			}
		}
		return n;
	}

	static void Launch(GameObject target, iTweenRunner.Kind kind, Hashtable args)
	{
		if (target == null)
		{
			return;
		}
		iTweenRunner r = target.AddComponent<iTweenRunner>();
		r.kind = kind;
		r.args = args;
	}
}

// One running tween; hidden from the scripts.
internal class iTweenRunner : MonoBehaviour
{
	internal enum Kind
	{
		Move,
		Scale,
		Value,
		Fade,
		Shake
	}

	internal Kind kind;
	internal Hashtable args;
	internal bool done;
	bool begun;
	bool local;
	float waited;
	float elapsed;
	float time;
	Vector3 from3;
	Vector3 to3;
	float fromF;
	float toF;

	internal void Halt()
	{
		done = true;
		Destroy(this);
	}

	void Update()
	{
		if (done)
		{
			return;
		}
		float dt = Time.deltaTime;
		if (!begun)
		{
			waited += dt;
			if (waited < Number("delay", 0f) - 1e-5f)
			{
				return;
			}
			BeginTween();
		}
		elapsed += dt;
		if (time <= 0f || elapsed >= time - 1e-5f)
		{
			ApplyTween(1f, true);
			if (!done)
			{
				done = true;
				Destroy(this);
				Send("oncomplete", false, 0f);
			}
			return;
		}
		ApplyTween(elapsed / time, false);
	}

	void BeginTween()
	{
		begun = true;
		foreach (Component c in gameObject.components)
		{
			iTweenRunner other = c as iTweenRunner;
			if (other != null && other != this && other.begun && !other.done && other.kind == kind && kind != Kind.Value)
			{
				other.Halt();
			}
		}
		local = args["islocal"] is bool && (bool)args["islocal"];
		switch (kind)
		{
			case Kind.Move:
				from3 = local ? transform.localPosition : transform.position;
				to3 = Target(from3, "position");
				break;
			case Kind.Scale:
				from3 = transform.localScale;
				to3 = Target(from3, "scale");
				break;
			case Kind.Value:
				fromF = Number("from", 0f);
				toF = Number("to", 0f);
				break;
			case Kind.Fade:
				fromF = renderer == null ? 1f : renderer.material.color.a;
				toF = Number("alpha", 0f);
				break;
			case Kind.Shake:
				from3 = transform.position;
				to3 = (Vector3)args["amount"];
				break;
		}
		if (args.Contains("speed") && (kind == Kind.Move || kind == Kind.Scale))
		{
			float speed = Number("speed", 0f);
			time = speed > 0f ? (to3 - from3).magnitude / speed : 0f;
		}
		else
		{
			time = Number("time", 1f);
		}
	}

	Vector3 Target(Vector3 start, string vectorKey)
	{
		Vector3 v = args.Contains(vectorKey) ? (Vector3)args[vectorKey] : start;
		if (args.Contains("x"))
		{
			v.x = Number("x", 0f);
		}
		if (args.Contains("y"))
		{
			v.y = Number("y", 0f);
		}
		return v;
	}

	void ApplyTween(float t, bool end)
	{
		float e = end ? 1f : Ease(t);
		Vector3 v = end ? to3 : from3 + (to3 - from3) * e;
		float f = end ? toF : fromF + (toF - fromF) * e;
		switch (kind)
		{
			case Kind.Move:
				if (local)
				{
					transform.localPosition = v;
				}
				else
				{
					transform.position = v;
				}
				break;
			case Kind.Scale:
				transform.localScale = v;
				break;
			case Kind.Value:
				Send("onupdate", true, f);
				break;
			case Kind.Fade:
				if (renderer != null)
				{
					Material m = renderer.material;
					Color c = m.color;
					c.a = f;
					m.color = c;
				}
				break;
			case Kind.Shake:
				Vector3 shake = end ? Vector3.zero : new Vector3(UnityEngine.Random.Range(-to3.x, to3.x), UnityEngine.Random.Range(-to3.y, to3.y), UnityEngine.Random.Range(-to3.z, to3.z));
				transform.position = from3 + shake * (1f - t);
				break;
		}
	}

	// The share of the way covered at time share t, per easetype.
	float Ease(float t)
	{
		if (!(args["easetype"] is iTween.EaseType))
		{
			return 1f - (float)Math.Pow(2, -10 * t);
		}
		switch ((iTween.EaseType)args["easetype"])
		{
			case iTween.EaseType.easeOutQuad:
				return -t * (t - 2f);
			case iTween.EaseType.easeInBack:
				float s = 1.70158f;
				return t * t * ((s + 1f) * t - s);
			default:
				return t;
		}
	}

	float Number(string key, float fallback)
	{
		return args.Contains(key) ? Convert.ToSingle(args[key]) : fallback;
	}

	// Sends the callback named under key to its target (key + "target", else this object).
	void Send(string key, bool withValue, float value)
	{
		string method = args[key] as string;
		if (method == null)
		{
			return;
		}
		GameObject target = args[key + "target"] as GameObject;
		if (ReferenceEquals(target, null))
		{
			target = gameObject;
		}
		if (target == null)
		{
			return;
		}
		if (withValue)
		{
			target.SendMessage(method, value);
		}
		else
		{
			target.SendMessage(method);
		}
	}
}
