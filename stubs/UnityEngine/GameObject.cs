// Plain stand-in for the Unity engine: GameObject (Unity 4 activation, components, lookup).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfField = true;
		internal bool dontDestroy;
		internal bool asset;

		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			Attach(typeof(Transform));
			Engine.objects.Add(this);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components) AddComponent(t);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)components[0]; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		internal bool IsAsset { get { return transform.root.gameObject.asset; } }

		public bool activeSelf { get { return activeSelfField; } }

		public bool activeInHierarchy
		{
			get { return activeSelfField && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		// Unity 4: reading gives activeInHierarchy, writing sets this object only.
		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			if (activeSelfField == value) return;
			activeSelfField = value;
			Engine.Refresh(this);
		}

		public void SetActiveRecursively(bool state)
		{
			SetSelfRecursively(transform, state);
			Engine.Refresh(this);
		}

		static void SetSelfRecursively(Transform t, bool state)
		{
			t.gameObject.activeSelfField = state;
			foreach (Transform c in t.children) SetSelfRecursively(c, state);
		}

		internal Component Attach(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = this;
			components.Add(c);
			return c;
		}

		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			Component c = Attach(componentType);
			Engine.Refresh(this, c);
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component[] GetComponents(Type type)
		{
			return Collect(type, false, false);
		}

		public T[] GetComponents<T>() where T : Component
		{
			return (T[])Collect(typeof(T), false, false);
		}

		public Component GetComponentInChildren(Type type)
		{
			Component[] all = Collect(type, true, false);
			return all.Length > 0 ? all[0] : null;
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return (T)GetComponentInChildren(typeof(T));
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			return Collect(type, true, includeInactive);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
		{
			return (T[])Collect(typeof(T), true, includeInactive);
		}

		Component[] Collect(Type type, bool children, bool includeInactive)
		{
			List<Component> found = new List<Component>();
			Walk(transform, type, children, includeInactive, found);
			Array arr = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
			return (Component[])arr;
		}

		static void Walk(Transform t, Type type, bool children, bool includeInactive, List<Component> found)
		{
			if (children && !includeInactive && !t.gameObject.activeInHierarchy) return;
			foreach (Component c in t.gameObject.components)
				if (type.IsInstanceOfType(c)) found.Add(c);
			if (children)
				foreach (Transform c in t.children) Walk(c, type, true, includeInactive, found);
		}
	}
}
