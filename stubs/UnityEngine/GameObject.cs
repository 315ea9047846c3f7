// Stand-in for the engine's GameObject: a named, activatable holder of components in the transform hierarchy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A GameObject's components sit in a list whose first entry is always its transform. SetActive
	/// and CloneTree record activeInHierarchy for the whole subtree, make the change, then raise
	/// Activated or Deactivated only on objects whose state flipped. CloneTree works in two passes:
	/// first it copies every object and component, then it copies fields and links parents and
	/// children through the map. The tag here takes any string, unlike Unity, which throws for a
	/// tag that is not defined.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		internal bool keepOnLoad;
		// A blank stand-in for a prefab that doesn't ship: GetComponent adds what is asked of it.
		internal bool placeholder;
		// A loaded prefab: outside the scene, its components are not awake.
		internal bool asset;

		internal void MakeAsset() { asset = true; EngineLoop.objects.Remove(this); }

		// Camera.main looks for "MainCamera".
		public string tag { get; set; } = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			// Every object carries a RectTransform, so UI code finds one wherever it asks.
			components.Add(new RectTransform { gameObjectRef = this });
			EngineLoop.objects.Add(this);
		}
		GameObject(bool bare) { EngineLoop.objects.Add(this); }

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }

		public bool activeInHierarchy {
			get {
				if (destroyed || asset || !activeSelfFlag) return false;
				Transform p = transform.parentRef;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (value == activeSelfFlag) return;
			ChangeActivation(transform, () => activeSelfFlag = value);
		}

		// Runs a change that can alter activeInHierarchy below root, then raises Awake/OnEnable/OnDisable.
		internal static void ChangeActivation(Transform root, Action change)
		{
			var before = new List<(GameObject, bool)>();
			foreach (Transform t in root.SelfAndDescendants()) before.Add((t.gameObject, t.gameObject.activeInHierarchy));
			change();
			foreach (var (go, was) in before) {
				bool now = go.activeInHierarchy;
				if (was == now) continue;
				foreach (Component c in go.components.ToArray()) {
					if (now) c.Activated(); else c.Deactivated();
				}
			}
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (!components.Exists(x => r.m_Type0.IsInstanceOfType(x))) AddComponent(r.m_Type0);
			}
			Component c = (Component)CreateLike(type);
			c.gameObjectRef = this;
			components.Add(c);
			if (activeInHierarchy) c.Activated();
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponentOfType(typeof(T)); }

		internal Component GetComponentOfType(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return placeholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract ? AddComponent(type) : null;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			foreach (Transform t in transform.SelfAndDescendants()) {
				if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
				foreach (Component c in t.gameObject.components) if (c is T x && !c.destroyed) list.Add(x);
			}
			return list.ToArray();
		}

		internal override void DestroyNow()
		{
			if (destroyed) return;
			Transform t = transform;
			foreach (Transform child in t.children.ToArray()) child.gameObject.DestroyNow();
			if (activeInHierarchy) foreach (Component c in components.ToArray()) c.Deactivated();
			foreach (Component c in components.ToArray()) c.Destroyed();
			t.parentRef?.children.Remove(t);
			t.parentRef = null;
			destroyed = true;
			EngineLoop.objects.Remove(this);
		}

		// Instantiate: clones the hierarchy under original's root-side object (the one given), with its
		// components' serialized fields; references inside the copied hierarchy point at the copies.
		internal static GameObject CloneTree(GameObject original, Dictionary<object, object> map)
		{
			var pairs = new List<(GameObject, GameObject)>();
			GameObject root = CreateClones(original, map, pairs);
			foreach (var (src, dst) in pairs) {
				foreach (Component c in src.components) if (map.TryGetValue(c, out object n)) CopySerialized(c, n, map);
				Transform st = src.transform, dt = dst.transform;
				foreach (Transform ch in st.children) dt.children.Add((Transform)map[ch]);
				if (src != original) dt.parentRef = (Transform)map[st.parentRef];
			}
			root.name = original.name + "(Clone)";
			foreach (var (src, dst) in pairs) {
				if (dst.activeInHierarchy) foreach (Component c in dst.components.ToArray()) c.Activated();
			}
			return root;
		}

		static GameObject CreateClones(GameObject src, Dictionary<object, object> map, List<(GameObject, GameObject)> pairs)
		{
			var dst = new GameObject(true) { name = src.name, activeSelfFlag = src.activeSelfFlag, tag = src.tag, placeholder = src.placeholder };
			map[src] = dst;
			pairs.Add((src, dst));
			foreach (Component c in src.components) {
				if (c.destroyed) continue;
				Component n = (Component)CreateLike(c.GetType());
				n.gameObjectRef = dst;
				dst.components.Add(n);
				map[c] = n;
			}
			foreach (Transform ch in src.transform.children) CreateClones(ch.gameObject, map, pairs);
			return dst;
		}
	}
}
