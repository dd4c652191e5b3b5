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

		internal static MethodInfo Find(Type type, string name, bool hasArgument)
		{
			return Choose(Candidates(type, name), null, hasArgument);
		}

		static MethodInfo Choose(MethodInfo[] candidates, object value, bool hasArgument)
		{
			MethodInfo none = null, one = null;
			foreach (MethodInfo m in candidates) {
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) {
					if (none == null) none = m;
				} else if (one == null && (value == null || Accepts(ps[0].ParameterType, value))) {
					one = m;
				}
			}
			if (hasArgument) return one ?? none;
			return none ?? one;
		}

		static bool Accepts(Type type, object value)
		{
			if (type.IsInstanceOfType(value)) return true;
			return type.IsPrimitive && value is IConvertible && value.GetType().IsPrimitive;
		}

		internal static bool Has(object target, string name)
		{
			return Candidates(target.GetType(), name).Length > 0;
		}

		internal static bool Invoke(object target, string name, object value, bool hasArgument)
		{
			MethodInfo m = Choose(Candidates(target.GetType(), name), value, hasArgument && value != null);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = new object[ps.Length];
			if (ps.Length == 1) {
				Type pt = ps[0].ParameterType;
				if (value == null) args[0] = pt.IsValueType ? Activator.CreateInstance(pt) : null;
				else args[0] = pt.IsInstanceOfType(value) ? value : Convert.ChangeType(value, pt);
			}
			Call(m, target, args);
			return true;
		}

		internal static object Call(MethodInfo m, object target, object[] args)
		{
			try {
				return m.Invoke(target, args);
			} catch (TargetInvocationException e) {
				Engine.Report(e.InnerException ?? e);
				return null;
			}
		}
	}
}
