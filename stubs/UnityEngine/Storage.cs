// Stand-in for UnityEngine (Unity 4): PlayerPrefs and Resources. PlayerPrefs keeps its values in memory
// and, once the host names a file, writes them through to it, so progress survives a restart as on a
// phone. Resources.Load finds text files under Resources/ beside the program, and the prefabs and art
// the host or a test registered; anything else comes back null, as in Unity.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values = new Dictionary<string, string>();
		static string file;

		// Loads the saved values from the file and writes every change through to it.
		public static void UseFile(string path)
		{
			file = path;
			values.Clear();
			if (File.Exists(path))
			{
				foreach (string line in File.ReadAllLines(path))
				{
					int tab = line.IndexOf('\t');
					if (tab > 0)
					{
						values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
					}
				}
			}
		}

		static void Write()
		{
			if (file == null)
			{
				return;
			}
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> v in values)
			{
				lines.Add(Uri.EscapeDataString(v.Key) + "\t" + Uri.EscapeDataString(v.Value));
			}
			File.WriteAllLines(file, lines);
		}

		internal static void Clear()
		{
			file = null;
			values.Clear();
		}

		public static bool HasKey(string key)
		{
			return values.ContainsKey(key);
		}

		public static int GetInt(string key, int defaultValue)
		{
			string v;
			int i;
			return values.TryGetValue(key, out v) && int.TryParse(v, out i) ? i : defaultValue;
		}

		public static string GetString(string key, string defaultValue)
		{
			string v;
			return values.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			values[key] = value.ToString();
			Write();
		}

		public static void SetString(string key, string value)
		{
			values[key] = value;
			Write();
		}

		public static void DeleteAll()
		{
			values.Clear();
			Write();
		}
	}

	public static class Resources
	{
		internal static Dictionary<string, Object> registry = new Dictionary<string, Object>();

		// What the project's Resources folder holds besides text: a prefab (it becomes an asset that no
		// lifecycle reaches) or a piece of art.
		public static void Register(string path, Object asset)
		{
			GameObject go = asset as GameObject;
			if (go != null)
			{
				MarkAsset(go);
			}
			registry[path] = asset;
		}

		static void MarkAsset(GameObject go)
		{
			go.asset = true;
			foreach (Transform child in go.transform.children)
			{
				MarkAsset(child.gameObject);
			}
		}

		public static Object Load(string path)
		{
			Object asset;
			if (registry.TryGetValue(path, out asset))
			{
				return asset;
			}
			string text = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			if (File.Exists(text))
			{
				return new TextAsset(File.ReadAllText(text));
			}
			return null;
		}
	}
}

namespace AOT
{
	// Marks a static method that native code calls back (iOS AOT); nothing to do here.
	[AttributeUsage(AttributeTargets.Method)]
	public class MonoPInvokeCallbackAttribute : Attribute
	{
		public MonoPInvokeCallbackAttribute(Type type)
		{
		}
	}
}
