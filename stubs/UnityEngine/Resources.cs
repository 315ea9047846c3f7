// Stand-in for the engine's Resources, TextAsset and AssetBundle: files under <app>/Resources, prefabs as <path>.prefab.json, blank placeholders for the rest.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal byte[] data = new byte[0];
		public byte[] bytes { get { return data; } }
		public string text { get { return new StreamReader(new MemoryStream(data), Encoding.UTF8, true).ReadToEnd(); } }
	}

	public static class Resources
	{
		static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();

		internal static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		public static Object Load(string path, Type type)
		{
			if (cache.TryGetValue((path, type), out Object hit) && hit) return hit;
			Object o = LoadUncached(path, type);
			if (o is not null) cache[(path, type)] = o;
			return o;
		}

		public static void UnloadAsset(Object asset)
		{
			foreach (var key in cache.Where(kv => ReferenceEquals(kv.Value, asset)).Select(kv => kv.Key).ToList()) cache.Remove(key);
		}

		internal static void ClearCache() { cache.Clear(); }

		static Object LoadUncached(string path, Type type)
		{
			string full = Path.Combine(Root, path);
			string dir = Path.GetDirectoryName(full);
			string prefab = full + ".prefab.json";
			bool wantsObject = type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
			GameObject go = null;
			if (wantsObject && File.Exists(prefab)) {
				go = LoadPrefab(path, prefab);
			} else if (Directory.Exists(dir) && (type == typeof(Object) || type == typeof(TextAsset))) {
				string file = Directory.GetFiles(dir, Path.GetFileName(full) + ".*").FirstOrDefault(f => !f.EndsWith(".prefab.json"));
				if (file != null) return new TextAsset { name = Path.GetFileName(path), data = File.ReadAllBytes(file) };
			}
			// When no file matches, a GameObject, Object or component request gets a placeholder
			// object, and any other non-abstract type gets a blank instance, unlike Unity's
			// Resources.Load, which returns null for a missing path.
			if (go == null && wantsObject) go = Placeholder(path);
			if (go != null) return typeof(Component).IsAssignableFrom(type) ? go.GetComponentOfType(type) : go;
			return Blank(type, Path.GetFileName(path));
		}

		// A blank object of the type asked for (null for an abstract type).
		internal static Object Blank(Type type, string name)
		{
			if (type.IsAbstract) return null;
			Object o = (Object)Object.CreateLike(type);
			o.name = name;
			return o;
		}

		// A prefab asset: not in the scene and not awake; its clones are.
		internal static GameObject Placeholder(string name)
		{
			var go = new GameObject(Path.GetFileName(name)) { placeholder = true };
			go.MakeAsset();
			return go;
		}

		// {"components":[{"type":"FullTypeName","fields":{"fieldName": value}}],"children":[{"name":"n",...}]};
		// a string where an engine object is expected is a resource path, or "./" (this object) or "./a/b" (a
		// child by its names) for an object of the same prefab; the field's type picks the component.
		static GameObject LoadPrefab(string path, string file)
		{
			var go = new GameObject(Path.GetFileName(path));
			go.MakeAsset();
			JObject json = JObject.Parse(File.ReadAllText(file));
			var fields = new List<(Component, JObject)>();
			Build(path, go, json, fields);
			foreach (var (comp, fs) in fields) {
				foreach (var kv in fs) {
					FieldInfo f = Object.SerializedFields(comp.GetType()).FirstOrDefault(x => x.Name == kv.Key);
					if (f == null) { Debug.LogError("prefab " + path + ": no field " + kv.Key); continue; }
					f.SetValue(comp, FromJson(kv.Value, f.FieldType, go.transform));
				}
			}
			return go;
		}

		static void Build(string path, GameObject go, JObject json, List<(Component, JObject)> fields)
		{
			foreach (JObject c in json["components"] ?? new JArray()) {
				string typeName = (string)c["type"];
				Type t = AppDomain.CurrentDomain.GetAssemblies().Select(x => x.GetType(typeName)).FirstOrDefault(x => x != null);
				if (t == null) { Debug.LogError("prefab " + path + ": no type " + typeName); continue; }
				Component comp = go.GetComponentOfType(t) ?? go.AddComponent(t);
				if (c["fields"] is JObject fs) fields.Add((comp, fs));
			}
			foreach (JObject c in json["children"] ?? new JArray()) {
				var child = new GameObject((string)c["name"] ?? "GameObject");
				EngineLoop.objects.Remove(child);
				child.transform.parentRef = go.transform;
				go.transform.children.Add(child.transform);
				Build(path, child, c, fields);
			}
		}

		// The object at "./a/b" below root (by child names).
		static GameObject Find(Transform root, string rel)
		{
			Transform t = root;
			foreach (string n in rel.Substring(2).Split('/', StringSplitOptions.RemoveEmptyEntries)) {
				t = t.children.FirstOrDefault(x => x.gameObject.name == n);
				if (t == null) return null;
			}
			return t.gameObject;
		}

		static object FromJson(JToken v, Type t, Transform root)
		{
			if (v.Type == JTokenType.Null) return null;
			if (typeof(Object).IsAssignableFrom(t) && ((string)v).StartsWith("./")) {
				GameObject g = Find(root, (string)v);
				return g == null || t == typeof(GameObject) || t == typeof(Object) ? g : g.GetComponentOfType(t);
			}
			if (typeof(Object).IsAssignableFrom(t)) return Load((string)v, t);
			Type e = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
			if (e != null && v is JArray) {
				var items = v.Select(x => FromJson(x, e, root)).ToArray();
				Array a = Array.CreateInstance(e, items.Length);
				for (int i = 0; i < items.Length; i++) a.SetValue(items[i], i);
				if (t.IsArray) return a;
				IList l = (IList)Activator.CreateInstance(t);
				foreach (object x in a) l.Add(x);
				return l;
			}
			// A serializable struct or class: its fields one by one, so engine objects inside it are found too.
			if (v is JObject o && !t.IsPrimitive && t != typeof(string)) {
				object x = Object.CreateLike(t);
				foreach (var kv in o) {
					FieldInfo f = t.GetField(kv.Key, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
					if (f == null) { Debug.LogError("prefab: no field " + kv.Key + " in " + t.Name); continue; }
					f.SetValue(x, FromJson(kv.Value, f.FieldType, root));
				}
				return x;
			}
			return v.ToObject(t);
		}
	}

	public class AssetBundle : Object
	{
		internal byte[] data;

		public static AssetBundle LoadFromFile(string path)
		{
			if (!File.Exists(path)) { Debug.LogError("Unable to open archive file: " + path); return null; }
			return new AssetBundle { name = Path.GetFileName(path), data = File.ReadAllBytes(path) };
		}

		public static AssetBundle LoadFromMemory(byte[] binary) { return binary == null ? null : new AssetBundle { data = binary }; }

		/// <summary>
		/// Both async loads have already finished when they return, unlike Unity, which loads in
		/// the background and completes on a later frame.
		/// </summary>
		public static AssetBundleCreateRequest LoadFromFileAsync(string path) { return new AssetBundleCreateRequest { assetBundle = LoadFromFile(path), isDone = true, progress = 1f }; }
		public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary) { return new AssetBundleCreateRequest { assetBundle = LoadFromMemory(binary), isDone = true, progress = 1f }; }

		// A data list's bundle holds the list itself: an asset named as data (.bytes, .txt…) is a TextAsset of
		// the bundle's bytes; anything else (art) is a blank prefab.
		static readonly string[] dataExtensions = { ".bytes", ".txt", ".json", ".csv", ".xml" };
		public Object LoadAsset(string name)
		{
			// Any name gives an object here, unlike Unity, which returns null for an asset that
			// the bundle does not hold.
			if (dataExtensions.Contains(Path.GetExtension(name).ToLowerInvariant())) return new TextAsset { name = Path.GetFileNameWithoutExtension(name), data = data ?? new byte[0] };
			return Resources.Placeholder(name);
		}
		public AssetBundleRequest LoadAssetAsync(string name) { return new AssetBundleRequest { asset = LoadAsset(name), isDone = true, progress = 1f }; }

		/// <summary>
		/// The flag is ignored, so assets already loaded from the bundle stay alive; Unity destroys
		/// them when the flag is true.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects) { data = null; destroyed = true; }
	}

	public class AssetBundleCreateRequest : AsyncOperation
	{
		public AssetBundle assetBundle { get; internal set; }
	}

	public class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}
}
