// Plain stand-in for the Unity engine: GameObject (Unity 4 activation, components, lookup).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Holds components in a list whose first entry is the Transform; SetActive,
	/// SetActiveRecursively and AddComponent call Engine.Refresh, so Awake, OnEnable and OnDisable
	/// run at once.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfField = true;
		internal bool dontDestroy;
		internal bool asset;

		public int layer;
		/// <summary>
		/// Any string is accepted here, unlike Unity, which throws when a tag not defined in the
		/// project is assigned.
		/// </summary>
		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			Attach(typeof(Transform));
			Engine.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)components[0]; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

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

		// Depth first from this object; inactive ones only when asked.
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
		{
			List<T> found = new List<T>();
			Walk(transform, includeInactive, found);
			return found.ToArray();
		}

		static void Walk<T>(Transform t, bool includeInactive, List<T> found) where T : Component
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy) return;
			foreach (Component c in t.gameObject.components)
				if (c is T tc) found.Add(tc);
			foreach (Transform c in t.children) Walk(c, includeInactive, found);
		}
	}
}
