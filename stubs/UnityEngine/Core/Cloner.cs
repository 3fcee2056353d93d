// Stand-in for Unity's Instantiate: deep-clones a hierarchy (or copies an asset), pointing inner references at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		internal static Object Instantiate(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject source = original as GameObject ?? (original as Component)?.go;
			if (source is null)
			{
				Object copy = original.Copy();
				map[original] = copy;
				CopyFields(original, copy, map);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			List<(Component from, Component to)> pairs = new List<(Component, Component)>();
			GameObject root = CloneTree(source, null, map, pairs);
			foreach ((Component from, Component to) in pairs)
			{
				CopyFields(from, to, map);
				if (from is Behaviour b) ((Behaviour)to).isEnabled = b.isEnabled;
			}
			root.name = source.name + "(Clone)";
			root.tr.lp = place ? position : source.tr.position;
			root.tr.lr = place ? rotation : source.tr.rotation;
			Engine.ActiveChanged(root, false);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
		{
			GameObject g = new GameObject(src.name, src.active, false);
			g.layer = src.layer;
			if (src.tr is RectTransform) g.ToRectTransform();
			g.tr.lp = src.tr.lp;
			g.tr.lr = src.tr.lr;
			g.tr.ls = src.tr.ls;
			if (parent is not null)
			{
				g.tr.parentT = parent;
				parent.children.Add(g.tr);
			}
			map[src] = g;
			map[src.tr] = g.tr;
			pairs.Add((src.tr, g.tr));
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				Component d = g.Attach(c.GetType());
				map[c] = d;
				pairs.Add((c, d));
			}
			foreach (Transform child in src.tr.children) CloneTree(child.go, g.tr, map, pairs);
			return g;
		}

		static bool EngineLevel(Type t)
		{
			return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform);
		}

		// Every instance field below the engine's own base classes, private ones too.
		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				if (EngineLevel(t)) continue;
				// Unlike Unity, whose Instantiate copies only serialized fields and leaves private
				// unserialized and [NonSerialized] fields at their defaults, this stub copies
				// those fields as well.
				foreach (FieldInfo f in t.GetFields(Fields.Declared))
					if (TryCopy(f.GetValue(from), map, out object value)) f.SetValue(to, value);
			}
		}

		// References into the cloned hierarchy go to the copies; arrays, List<T> and [Serializable] game classes are
		// copied; other objects (dictionaries, delegates, ...) are not shared: the copy keeps what its constructor made.
		static bool TryCopy(object v, Dictionary<object, object> map, out object result)
		{
			result = v;
			// A null field stays null in the copy here. Unity's Instantiate would give a null
			// field of a [Serializable] class a new instance, because its serializer keeps no
			// nulls for such classes.
			if (v == null || v is string) return true;
			if (v is Object) { if (map.TryGetValue(v, out object m)) result = m; return true; }
			Type t = v.GetType();
			if (t.IsValueType) return true;
			// A plain object reached twice is copied once and stays shared through the map.
			// Without SerializeReference, Unity's serializer gives each reference its own separate
			// copy.
			if (map.TryGetValue(v, out result)) return true;
			if (v is Array a)
			{
				Array c = (Array)a.Clone();
				map[v] = result = c;
				if (!t.GetElementType().IsValueType)
				{
					int[] idx = new int[a.Rank];
					for (int n = 0; n < a.Length; n++)
					{
						for (int d = a.Rank - 1, r = n; d >= 0; d--) { idx[d] = r % a.GetLength(d); r /= a.GetLength(d); }
						if (TryCopy(a.GetValue(idx), map, out object e)) c.SetValue(e, idx);
					}
				}
				return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(t);
				map[v] = result = list;
				foreach (object e in (IList)v) list.Add(TryCopy(e, map, out object copy) ? copy : e);
				return true;
			}
			if (Fields.SerializableClass(t))
			{
				object copy = Fields.New(t);
				map[v] = result = copy;
				CopyFields(v, copy, map);
				return true;
			}
			result = null;
			return false;
		}
	}
}
