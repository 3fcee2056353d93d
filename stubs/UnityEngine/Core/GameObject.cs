// Stand-in for Unity's GameObject: components, activity in the hierarchy, Find and AddComponent.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform tr;
		internal bool active;
		internal bool prefab;
		internal bool keepOnLoad;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, true, false) { }

		internal GameObject(string name, bool active, bool prefab)
		{
			this.name = name;
			this.active = active;
			this.prefab = prefab;
			Engine.objects.Add(this);
			tr = (Transform)Attach(typeof(Transform));
		}

		public Transform transform { get { return tr; } }

		/// <summary>
		/// Any int is kept here, while Unity accepts only layers 0 to 31 and logs an error
		/// otherwise.
		/// </summary>
		public int layer { get; set; }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy { get { return active && (tr.parentT is null ? !prefab : tr.parentT.go.activeInHierarchy); } }

		// Active along the parent chain, prefab or not (what the InChildren/InParent lookups check).
		internal bool activeChain { get { return active && (tr.parentT is null || tr.parentT.go.activeChain); } }

		public void SetActive(bool value)
		{
			if (active == value || destroyed) return;
			bool was = activeInHierarchy;
			active = value;
			Engine.ActiveChanged(this, was);
		}

		public static GameObject Find(string name)
		{
			// Only an exact name matches here, while Unity reads a name containing '/' as a path
			// through the hierarchy.
			foreach (GameObject g in Engine.objects)
				if (!g.destroyed && g.name == name && g.activeInHierarchy) return g;
			return null;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t) return t;
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
				if (c is T t) list.Add(t);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			if (includeInactive || activeChain) Collect(this, list, includeInactive);
			return list.ToArray();
		}

		static void Collect<T>(GameObject g, List<T> list, bool includeInactive)
		{
			foreach (Component c in g.components)
				if (c is T t) list.Add(t);
			foreach (Transform child in g.tr.children)
				if (includeInactive || child.go.active) Collect(child.go, list, includeInactive);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform)) return tr;
			if (componentType == typeof(RectTransform)) return tr is RectTransform ? tr : ToRectTransform();
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (t != null && !t.IsAbstract && !components.Exists(c => t.IsInstanceOfType(c))) AddComponent(t);
			Component c = Attach(componentType);
			Fields.FillDefaults(c);
			if (c is MonoBehaviour mb) Engine.Wake(mb);
			return c;
		}

		internal Component Attach(Type type)
		{
			Component c = Engine.Create(type, this);
			components.Add(c);
			if (c is MonoBehaviour mb) Engine.behaviours.Add(mb);
			return c;
		}

		internal RectTransform ToRectTransform()
		{
			RectTransform rt = (RectTransform)Engine.Create(typeof(RectTransform), this);
			rt.lp = tr.lp; rt.lr = tr.lr; rt.ls = tr.ls;
			rt.parentT = tr.parentT;
			if (rt.parentT is not null) rt.parentT.children[rt.parentT.children.IndexOf(tr)] = rt;
			rt.children = tr.children;
			foreach (Transform child in rt.children) child.parentT = rt;
			components[components.IndexOf(tr)] = rt;
			tr.destroyed = true;
			tr = rt;
			return rt;
		}
	}
}
