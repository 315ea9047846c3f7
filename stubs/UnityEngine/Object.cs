// Stand-in for the engine's UnityEngine.Object: names, cloning, destruction and the destroyed-equals-null rule.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string _name;
		public string name {
			get { return this is Component c ? c.gameObject.name : _name ?? ""; }
			set { if (this is Component c) c.gameObject.name = value; else _name = value; }
		}

		internal bool destroyed;
		internal bool destroyPending;

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		// Identity, so collections find a destroyed object too.
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		// Destroyed at the end of the frame (EngineLoop.Step).
		public static void Destroy(Object obj)
		{
			if (IsNull(obj) || obj.destroyPending) return;
			obj.destroyPending = true;
			EngineLoop.pendingDestroy.Add(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (IsNull(obj)) return;
			obj.DestroyNow();
		}

		internal virtual void DestroyNow() { destroyed = true; }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// The root is marked even when target is a child; Unity applies DontDestroyOnLoad only
			// to root objects and warns otherwise.
			if (!IsNull(go)) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object o = Instantiate(original);
			Transform t = (o as GameObject)?.transform ?? (o as Component)?.transform;
			if (t != null) { t.position = position; t.rotation = rotation; }
			return o;
		}

		public static Object Instantiate(Object original)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject ?? (original as Component)?.gameObject;
			if (go != null) {
				var map = new Dictionary<object, object>();
				GameObject.CloneTree(go, map);
				return (Object)map[original];
			}
			Object copy = (Object)CreateLike(original.GetType());
			CopySerialized(original, copy, new Dictionary<object, object>());
			copy.name = original.name + "(Clone)";
			return copy;
		}

		internal static object CreateLike(Type t)
		{
			if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				return Activator.CreateInstance(t, true);
			return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
		}

		// The fields the engine serializes: public or [SerializeField], not static/readonly/[NonSerialized].
		// The stand-in's own component types keep all their state in plain fields, all copied.
		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized) return false;
			if (f.DeclaringType.Assembly == typeof(Object).Assembly) return true;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}

		internal static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType) {
				if (t == typeof(Object) || t == typeof(GameObject)) continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (IsSerialized(f)) yield return f;
				}
			}
		}

		// Copies the serialized fields; references to objects cloned in the same call are remapped.
		internal static void CopySerialized(object src, object dst, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in SerializedFields(src.GetType())) f.SetValue(dst, CloneValue(f.GetValue(src), map));
		}

		static object CloneValue(object v, Dictionary<object, object> map)
		{
			// A null field stays null in the copy; Unity's serializer gives a null field of a
			// [Serializable] class a new instance.
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			if (v is Object) return map.TryGetValue(v, out object m) ? m : v;
			if (v is Array a) {
				Array c = (Array)a.Clone();
				for (int i = 0; i < c.Length; i++) c.SetValue(CloneValue(a.GetValue(i), map), i);
				return c;
			}
			Type t = v.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				IList l = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) l.Add(CloneValue(e, map));
				return l;
			}
			if (t.IsSerializable && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t)) {
				// A class instance reached twice gets one shared copy here; Unity's serializer
				// copies each occurrence separately unless [SerializeReference] is used.
				if (!t.IsValueType && map.TryGetValue(v, out object done)) return done;
				object c = CreateLike(t);
				if (!t.IsValueType) map[v] = c;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
					if (!f.IsStatic && !f.IsNotSerialized) f.SetValue(c, CloneValue(f.GetValue(v), map));
				}
				return c;
			}
			return v;
		}
	}
}
