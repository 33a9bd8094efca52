// Stand-in for the engine's resource loading from the project's Resources/ folder.
//
// View file format (.view): plain text, one object a line, two spaces of indent per level of
// children; the object's NAME, then optionally ": Component, Component" by class name. Nothing
// else. A view gives a GameObject template that is not in the scene; .png gives a Texture2D and
// .wav an AudioClip, each named after its file.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			Object asset;
			if (!loaded.TryGetValue(path, out asset))
			{
				asset = Read(path);
				loaded[path] = asset;
			}
			return asset;
		}

		public static Object Load(string path, Type type)
		{
			Object asset = Load(path);
			return type.IsInstanceOfType(asset) ? asset : null;
		}

		internal static void Clear() { loaded.Clear(); }

		private static Object Read(string path)
		{
			string dir = Path.GetDirectoryName(Path.Combine(AppContext.BaseDirectory, "Resources", path));
			string name = Path.GetFileName(path);
			if (!Directory.Exists(dir)) return null;
			foreach (string file in Directory.GetFiles(dir, name + ".*"))
			{
				switch (Path.GetExtension(file))
				{
					case ".view": return Engine.LoadTemplate(delegate { return ReadView(file); });
					case ".png": return new Texture2D { name = name };
					case ".wav": return new AudioClip { name = name };
				}
			}
			return null;
		}

		private static GameObject ReadView(string file)
		{
			List<GameObject> levels = new List<GameObject>();
			foreach (string line in File.ReadAllLines(file))
			{
				if (line.Trim().Length == 0) continue;
				int depth = (line.Length - line.TrimStart(' ').Length) / 2;
				string[] parts = line.Trim().Split(':');
				GameObject go = new GameObject(parts[0].Trim());
				if (parts.Length > 1)
					foreach (string component in parts[1].Split(','))
						go.AddComponent(component.Trim());
				if (depth > 0) go.transform.parent = levels[depth - 1].transform;
				levels.RemoveRange(depth, levels.Count - depth);
				levels.Add(go);
			}
			return levels[0];
		}
	}
}
