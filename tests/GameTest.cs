// Test helper: each test starts from a fresh engine (no objects, empty PlayerPrefs, no file), the game's
// statics as they were at start-up, then builds what it needs: the whole scene through the host's
// GameScene, or the few objects a scene would hold, and steps frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The engine and the game's statics are shared by every test, so the assembly turns off parallel
/// test runs.
/// </summary>
public abstract class GameTest : IDisposable
{
	/// <summary>
	/// Taken once, when the class is first used, so it holds the values the statics have before any
	/// test changes them.
	/// </summary>
	static readonly List<KeyValuePair<FieldInfo, object>> statics = Snapshot();

	static List<KeyValuePair<FieldInfo, object>> Snapshot()
	{
		List<KeyValuePair<FieldInfo, object>> list = new List<KeyValuePair<FieldInfo, object>>();
		foreach (Type t in typeof(GameManager).Assembly.GetTypes())
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			{
				// Constants and readonly fields are left out and never reset; fields of open
				// generic types cannot be read.
				if (!f.IsLiteral && !f.IsInitOnly && !t.IsGenericTypeDefinition)
				{
					list.Add(new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null))));
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Arrays and generic lists are copied one level deep, so a test that changes their elements or
	/// adds to a list leaves the snapshot as it was. Any other object is shared, and changes inside
	/// it carry over to later tests.
	/// </summary>
	static object Copy(object v)
	{
		if (v is Array)
		{
			return ((Array)v).Clone();
		}
		if (v is IList && v.GetType().IsGenericType)
		{
			return Activator.CreateInstance(v.GetType(), v);
		}
		return v;
	}

	protected GameTest()
	{
		Debug.Out = TextWriter.Null;
		Engine.Reset();
		foreach (KeyValuePair<FieldInfo, object> s in statics)
		{
			// Copied again on every restore, so the stored snapshot is never the object a test
			// changes.
			s.Key.SetValue(null, Copy(s.Value));
		}
		Application.systemLanguage = SystemLanguage.English;
		TJSingleton<TJSDK>.Reset();
		// A fixed seed makes every random draw in a test repeat from run to run.
		UnityEngine.Random.seed = 1;
	}

	public void Dispose()
	{
		Engine.Reset();
	}

	// Runs frames of 0.02 s for the given time.
	protected static void Run(float seconds)
	{
		Engine.Run(seconds, 0.02f);
	}

	// The whole scene, started and run until the adventure is open and the loading screen is gone.
	protected static GameScene Start()
	{
		GameScene scene = GameScene.Build();
		Run(3.5f);
		return scene;
	}

	protected static GameObject Object(string name, params Type[] components)
	{
		GameObject o = new GameObject(name);
		foreach (Type t in components)
		{
			typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(t).Invoke(o, null);
		}
		return o;
	}

	protected static void NoExceptions()
	{
		Assert.Empty(Engine.Exceptions);
	}
}
