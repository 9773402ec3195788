// Stand-in for Unity's Resources: reads Resources/<path>.<ext> beside the running program. Table
// data is JSON, prefabs a plain text of objects and component types, and any other file stands for
// a sprite, sound or texture named after it. Not Unity's code.
using System;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly JsonSerializerOptions s_json = new JsonSerializerOptions { IncludeFields = true };

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type systemTypeInstance)
		{
			string p_file = Find(path);
			if (p_file == null)
				return null;
			Object p_asset;
			switch (Path.GetExtension(p_file))
			{
				case ".json":
					p_asset = (Object)JsonSerializer.Deserialize(File.ReadAllText(p_file), systemTypeInstance, s_json);
					break;
				case ".prefab":
					return LoadPrefab(p_file);
				default:
					p_asset = (Object)Activator.CreateInstance(systemTypeInstance == typeof(Object) ? typeof(Texture) : systemTypeInstance);
					break;
			}
			p_asset.name = Path.GetFileNameWithoutExtension(p_file);
			return p_asset;
		}

		// The file of a resource path, whatever its extension; null when there is none.
		internal static string Find(string p_path)
		{
			string p_folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(p_path));
			return Directory.Exists(p_folder) ? Directory.GetFiles(p_folder, Path.GetFileName(p_path) + ".*").FirstOrDefault() : null;
		}

		// One line an object: its path below the root ("." for the root), ':', its component types.
		static GameObject LoadPrefab(string p_file)
		{
			GameObject p_root = new GameObject(Path.GetFileNameWithoutExtension(p_file), false);
			foreach (string p_line in File.ReadAllLines(p_file).Where(p => p.Trim().Length > 0))
			{
				string[] p_parts = p_line.Split(':');
				GameObject p_object = p_root;
				if (p_parts[0].Trim() != ".")
					foreach (string p_name in p_parts[0].Trim().Split('/'))
					{
						Transform p_child = p_object.transform.FindChild(p_name);
						if (p_child == null)
						{
							p_child = new GameObject(p_name, false).transform;
							p_child.parent = p_object.transform;
						}
						p_object = p_child.gameObject;
					}
				foreach (string p_type in p_parts[1].Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
					p_object.AddComponent(AppDomain.CurrentDomain.GetAssemblies().Select(p => p.GetType(p_type)).First(p => p != null));
			}
			return p_root;
		}
	}
}
