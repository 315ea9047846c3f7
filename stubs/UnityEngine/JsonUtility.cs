// Stand-in for the engine's JsonUtility, on Newtonsoft.Json: the fields the engine serializes (public or [SerializeField]), no properties.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public static class JsonUtility
	{
		sealed class FieldsOnly : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type type)
			{
				// A nested class's fields are written whether or not the class is [Serializable];
				// Unity writes a nested class only when it is marked so.
				return Object.SerializedFields(type).Cast<MemberInfo>().ToList();
			}

			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty p = base.CreateProperty(member, memberSerialization);
				p.Readable = p.Writable = true;
				return p;
			}
		}

		static readonly JsonSerializerSettings settings = new JsonSerializerSettings {
			ContractResolver = new FieldsOnly(),
			MissingMemberHandling = MissingMemberHandling.Ignore,
			ObjectCreationHandling = ObjectCreationHandling.Replace,
		};

		public static string ToJson(object obj) { return obj == null ? "" : JsonConvert.SerializeObject(obj, settings); }
		public static T FromJson<T>(string json)
		{
			T obj = JsonConvert.DeserializeObject<T>(json, settings);
			Fill(obj, 0);
			return obj;
		}

		// As the engine reads, a field of a [Serializable] class, an array or a List is never left null
		// (nested to the engine's depth of 10).
		static void Fill(object obj, int depth)
		{
			if (obj == null || depth > 10 || obj is string || obj.GetType().IsPrimitive) return;
			if (obj is System.Collections.IList list) {
				foreach (object e in list) Fill(e, depth + 1);
				return;
			}
			if (depth > 0 && !obj.GetType().IsDefined(typeof(SerializableAttribute), false)) return;
			foreach (FieldInfo f in Object.SerializedFields(obj.GetType())) {
				Type ft = f.FieldType;
				object v = f.GetValue(obj);
				if (v == null) {
					if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(ft);
					else if (ft.IsClass && ft != typeof(string) && !typeof(Object).IsAssignableFrom(ft) && ft.IsDefined(typeof(SerializableAttribute), false) && ft.GetConstructor(Type.EmptyTypes) != null) v = Activator.CreateInstance(ft);
					else continue;
					f.SetValue(obj, v);
				}
				if (!ft.IsValueType) Fill(v, depth + 1);
			}
		}
	}
}
