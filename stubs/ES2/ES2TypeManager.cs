// Stands in for Easy Save 2's ES2Types namespace and its type manager: finds, by reflection over the
// loaded assemblies, the ES2Type subclass whose constructor names a given type.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace ES2Types
{
	public static class ES2TypeManager
	{
		static readonly Dictionary<Type, ES2Type> types = new Dictionary<Type, ES2Type>();
		static readonly HashSet<Assembly> scanned = new HashSet<Assembly>();

		public static ES2Type GetES2Type(Type type)
		{
			lock (types)
			{
				if (!types.ContainsKey(type)) Scan();
				if (types.TryGetValue(type, out ES2Type es2Type)) return es2Type;
			}
			throw new NotSupportedException("ES2: no ES2Type for " + type.FullName);
		}

		static void Scan()
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (!scanned.Add(assembly)) continue;
				Type[] found;
				try { found = assembly.GetTypes(); }
				catch (ReflectionTypeLoadException e) { found = e.Types; }
				foreach (Type t in found)
				{
					if (t == null || t.IsAbstract || !t.IsSubclassOf(typeof(ES2Type)) || t.GetConstructor(Type.EmptyTypes) == null) continue;
					var es2Type = (ES2Type)Activator.CreateInstance(t);
					if (es2Type.type != null && !types.ContainsKey(es2Type.type)) types[es2Type.type] = es2Type;
				}
			}
		}
	}
}
