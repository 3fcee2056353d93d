// Stand-in for Unity's serializer rules: which field types it keeps, and the empty values it gives new components.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Fields
	{
		internal const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

		static bool Custom(Type t)
		{
			return t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly
				&& !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t);
		}

		internal static bool SerializableClass(Type t) { return t.IsClass && !t.IsAbstract && Custom(t); }

		static bool Element(Type t)
		{
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| (t.IsValueType && t.Namespace == "UnityEngine") || Custom(t);
		}

		internal static object New(Type t)
		{
			return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
				? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
		}

		// As Unity's serializer does for a new component: null serialized fields of a [Serializable] class get an
		// instance, null strings are empty, null arrays and List<T> of serializable elements get empty ones (nested up to 7 levels).
		internal static void FillDefaults(object target, int depth = 0)
		{
			if (depth >= 7) return;
			for (Type t = target.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				if (t.Assembly == typeof(Fields).Assembly) continue;
				foreach (FieldInfo f in t.GetFields(Declared))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))) continue;
					Type ft = f.FieldType;
					object v = f.GetValue(target);
					if (v == null)
					{
						if (ft == typeof(string)) v = "";
						else if (ft.IsArray && ft.GetArrayRank() == 1 && Element(ft.GetElementType())) v = Array.CreateInstance(ft.GetElementType(), 0);
						else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && Element(ft.GetGenericArguments()[0])) v = Activator.CreateInstance(ft);
						else if (SerializableClass(ft)) v = New(ft);
						if (v != null) f.SetValue(target, v);
					}
					if (v != null && SerializableClass(ft)) FillDefaults(v, depth + 1);
				}
			}
		}
	}
}
