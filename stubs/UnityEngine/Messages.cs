// Part of the engine stand-in: finds and calls message methods by name (any access, base classes included), as Unity does.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<string, MethodInfo[]> cache = new Dictionary<string, MethodInfo[]>();

		static MethodInfo[] Candidates(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo[] found;
			if (cache.TryGetValue(key, out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(Object); t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(Flags)) {
					if (m.Name != name || m.GetParameters().Length > 1 || m.IsGenericMethodDefinition) continue;
					bool overridden = false;
					foreach (MethodInfo seen in list) {
						if (seen.GetParameters().Length == m.GetParameters().Length && seen.GetBaseDefinition() == m.GetBaseDefinition()) overridden = true;
					}
					if (!overridden) list.Add(m);
				}
			}
			found = list.ToArray();
			cache[key] = found;
			return found;
		}

		internal static MethodInfo Find(Type type, string name)
		{
			return Choose(Candidates(type, name), null);
		}

		static MethodInfo Choose(MethodInfo[] candidates, object value)
		{
			MethodInfo none = null, one = null;
			foreach (MethodInfo m in candidates) {
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) {
					if (none == null) none = m;
				} else if (one == null && (value == null || ps[0].ParameterType.IsInstanceOfType(value))) {
					one = m;
				}
			}
			if (value != null) return one ?? none;
			return none ?? one;
		}

		internal static bool Invoke(object target, string name, object value)
		{
			MethodInfo m = Choose(Candidates(target.GetType(), name), value);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = new object[ps.Length];
			if (ps.Length == 1) {
				Type pt = ps[0].ParameterType;
				args[0] = value ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null);
			}
			try {
				m.Invoke(target, args);
			} catch (TargetInvocationException e) {
				Engine.Report(e.InnerException ?? e);
			}
			return true;
		}
	}
}
