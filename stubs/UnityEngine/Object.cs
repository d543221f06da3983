// Plain stand-in for the Unity engine: UnityEngine.Object (null semantics, Instantiate, Destroy, Find).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Destroyed objects compare equal to null and test false, as in Unity; Instantiate builds new
	/// GameObjects for the whole hierarchy, remaps references into the copy and holds back Awake
	/// and OnEnable until the copy is complete.
	/// </summary>
	public class Object
	{
		[NonSerialized] string m_name = "";
		[NonSerialized] internal bool destroyed;
		[NonSerialized] internal readonly int id = ++count;
		static int count;

		public string name
		{
			get { return this is Component c && !ReferenceEquals(c.m_gameObject, null) ? c.m_gameObject.name : m_name; }
			set { if (this is Component c && !ReferenceEquals(c.m_gameObject, null)) c.m_gameObject.name = value; else m_name = value; }
		}

		public static implicit operator bool(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			if (ReferenceEquals(a, null)) return !b;
			if (ReferenceEquals(b, null)) return !a;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object o)
		{
			return o is Object other ? this == other : o == null && !this;
		}

		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public static Object Instantiate(Object original)
		{
			return Clone(original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Clone(original, true, position, rotation);
		}

		// At the end of the frame, as in Unity.
		public static void Destroy(Object obj)
		{
			if (obj) Engine.destroys.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go) go.transform.root.gameObject.dontDestroy = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.objects)
			{
				if (go.IsAsset || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c)) found.Add(c);
			}
			Array arr = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
			return (Object[])arr;
		}

		// Instantiate: copies the object (a component's whole GameObject) the way Unity's serializer would:
		// public fields, engine state; references into the copied hierarchy point at the copies.
		static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			GameObject srcGo = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<Component> pairs = new List<Component>();
			Engine.suspend++;
			GameObject root;
			try
			{
				root = CopyHierarchy(srcGo, null, map, pairs);
				for (int i = 0; i < pairs.Count; i += 2)
					CopyFields(pairs[i], pairs[i + 1], map);
				root.name = srcGo.name + "(Clone)";
				Transform t = root.transform;
				t.localPosition = place ? position : srcGo.transform.position;
				t.localRotation = place ? rotation : srcGo.transform.rotation;
			}
			finally
			{
				Engine.suspend--;
			}
			Engine.Refresh(root);
			return map[original];
		}

		static GameObject CopyHierarchy(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> pairs)
		{
			GameObject go = new GameObject(src.name);
			go.layer = src.layer;
			go.tag = src.tag;
			go.activeSelfField = src.activeSelfField;
			map[src] = go;
			map[src.transform] = go.transform;
			pairs.Add(src.transform);
			pairs.Add(go.transform);
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				Component nc = go.Attach(c.GetType());
				map[c] = nc;
				pairs.Add(c);
				pairs.Add(nc);
			}
			if (parent != null) go.transform.Link(parent);
			foreach (Transform child in src.transform.children.ToArray())
				CopyHierarchy(child.gameObject, go.transform, map, pairs);
			return go;
		}

		static readonly object Skip = new object();

		internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool engine = t.Namespace == "UnityEngine" && t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					// Private fields of game types are not copied even when marked SerializeField,
					// unlike Unity, which serializes them; only public ones carry over.
					if (!engine && !f.IsPublic) continue;
					object v = CopyValue(f.GetValue(src), map);
					if (v != Skip) f.SetValue(dst, v);
				}
			}
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (v is Object o) return map.TryGetValue(o, out Object r) ? r : o;
			if (v is Array a)
			{
				Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
				{
					object e = CopyValue(a.GetValue(i), map);
					copy.SetValue(e == Skip ? null : e, i);
				}
				return copy;
			}
			Type type = v.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object e in (IList)v)
				{
					object ce = CopyValue(e, map);
					copy.Add(ce == Skip ? null : ce);
				}
				return copy;
			}
			if (v is Delegate || !type.IsDefined(typeof(SerializableAttribute), false) || type.Assembly == typeof(object).Assembly)
				return Skip;
			object n = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
				? Activator.CreateInstance(type, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
			CopyFields(v, n, map);
			return n;
		}
	}
}
