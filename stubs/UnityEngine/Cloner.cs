// Part of the engine stand-in: Instantiate. Clones a GameObject hierarchy, creating each component afresh and copying its
// serialized fields (public or [SerializeField]) as Unity does; references to parts of the original point at the clone's parts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

		internal static List<FieldInfo> SerializedFields(Type type)
		{
			List<FieldInfo> list;
			if (fieldCache.TryGetValue(type, out list)) return list;
			list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(Flags)) {
					if (IsSerialized(f)) list.Add(f);
				}
			}
			fieldCache[type] = list;
			return list;
		}

		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized || f.IsLiteral) return false;
			if (!f.IsPublic && f.GetCustomAttributes(typeof(SerializeField), true).Length == 0) return false;
			return IsSerializableType(f.FieldType);
		}

		static bool IsSerializableType(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableElement(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableElement(t.GetGenericArguments()[0]);
			return IsSerializableElement(t);
		}

		static bool IsSerializableElement(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract && !typeof(Object).IsAssignableFrom(t)) return false;
			if (t.IsValueType) return t.Namespace == "UnityEngine" || t.IsSerializable;
			return t.IsSerializable && !t.IsGenericType && !typeof(IEnumerable).IsAssignableFrom(t);
		}

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject;
			if ((object)source == null) source = ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceComparer.Instance);
			GameObject root = CreateObjects(source, null, map);
			root.transform.localPosition = position ?? source.transform.position;
			root.transform.localRotation = rotation ?? source.transform.localRotation;
			root.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map) {
				Component from = pair.Key as Component;
				if ((object)from == null || from is Transform) continue;
				Component to = (Component)pair.Value;
				foreach (FieldInfo f in SerializedFields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, map));
				if (from is Behaviour) ((Behaviour)to).enabledSelf = ((Behaviour)from).enabledSelf;
			}
			Engine.Awaken(root);
			return map[original];
		}

		static GameObject CreateObjects(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name, false);
			copy.activeSelf = source.activeSelf;
			copy.layer = source.layer;
			copy.tag = source.tag;
			Transform t = copy.transform;
			if ((object)parent != null) t.SetParent(parent, false);
			t.localPosition = source.transform.localPosition;
			t.localScale = source.transform.localScale;
			t.localRotation = source.transform.localRotation;
			map[source] = copy;
			map[source.transform] = t;
			foreach (Component c in source.components) {
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObject = copy;
				copy.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in source.transform.Children.ToArray()) {
				if (!child.gameObject.destroyed) CreateObjects(child.gameObject, t, map);
			}
			return copy;
		}

		internal static object CopyValue(object value, Type type, Dictionary<Object, Object> map)
		{
			// Null stays null; Unity's serializer gives a null array, list or serializable class
			// field back as an empty one.
			if (value == null) return null;
			Object obj = value as Object;
			if ((object)obj != null) {
				Object mapped;
				return map != null && map.TryGetValue(obj, out mapped) ? mapped : obj;
			}
			if (type.IsArray) {
				Array from = (Array)value;
				Type element = type.GetElementType();
				Array to = Array.CreateInstance(element, from.Length);
				for (int i = 0; i < from.Length; i++) to.SetValue(CopyValue(from.GetValue(i), element, map), i);
				return to;
			}
			if (value is IList && type.IsGenericType) {
				IList to = (IList)Activator.CreateInstance(type);
				Type element = type.GetGenericArguments()[0];
				foreach (object item in (IList)value) to.Add(CopyValue(item, element, map));
				return to;
			}
			if (!type.IsValueType && type != typeof(string) && type.IsSerializable) {
				// Built as the value's own class, keeping a derived type's fields; Unity rebuilds
				// it as the field's declared type.
				object to = Activator.CreateInstance(value.GetType(), true);
				foreach (FieldInfo f in SerializedFields(value.GetType())) f.SetValue(to, CopyValue(f.GetValue(value), f.FieldType, map));
				return to;
			}
			return value;
		}

		sealed class ReferenceComparer : IEqualityComparer<Object>
		{
			public static readonly ReferenceComparer Instance = new ReferenceComparer();
			public bool Equals(Object a, Object b) { return ReferenceEquals(a, b); }
			public int GetHashCode(Object o) { return o.GetInstanceID(); }
		}
	}
}
