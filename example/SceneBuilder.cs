// Builds a scene the way a Unity scene file would (../shared/DESIGN.md, "The start"):
// - Add(types): the scene's short list of the game's components, one GameObject each, named after its type,
//   with the components that type needs beside it (Companions).
// - Fill(): every public field of those components (and of the game's components made for their fields) that the
//   scene has not set is filled: a field whose type is a listed component gets it; any other component type
//   (control, text, panel, sprite, ...), GameObject or Transform gets a new GameObject named after the field, with
//   a component of the field's type (a concrete one for an abstract type) and its companions. Fields of the same
//   name share that object, as one scene object referenced by several scripts. Arrays and lists come empty,
//   strings "".
// - Placement, kept simple: panels (UIPanelBase) sit at the root and start inactive (BringIn activates them).
//   Any other object made for a field goes inside the panel or list row (UIListItemContainer) whose field name,
//   less "Panel"/"Container", begins its own name (the longest; NAME+"Button" is the button that opens panel NAME and
//   stays out), or else whose words come in its name in that order (chooseDifficulty: chooseEasyDifficultyButton);
//   failing that, inside the only panel of the component whose field made it; else at the root. The level select's
//   map rows are inside its main or bonus scroll list.
// - Every SpriteText gets the placeholder font (TextAsset "BD_CartoonShout24_txt") and font material.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

public class SceneBuilder
{
	// Components an object carrying the key type also has (what the key type's code gets with GetComponent/audio).
	public static readonly Dictionary<Type, Type[]> Companions = new Dictionary<Type, Type[]>
	{
		{ typeof(TimedFadeText), new[] { typeof(SpriteText) } },
		{ typeof(VersionText), new[] { typeof(SpriteText) } },
		{ typeof(LiteHighscoreReplayBtn), new[] { typeof(UIButton) } },
		{ typeof(MenuMusic), new[] { typeof(AudioSource) } },
		{ typeof(SoundFXManager), new[] { typeof(AudioSource) } },
	};

	static readonly int[] fontSizes = { 14, 18, 24, 48 };

	// The double-size placeholder fonts UniversalSpriteTextSizer loads for screens wider than 512.
	public static void RegisterFonts()
	{
		foreach (int size in fontSizes)
		{
			Host.RegisterAsset("Fonts/BD_CartoonShout" + size + "x2_txt", new TextAsset("") { name = "BD_CartoonShout" + size + "x2_txt" });
			Host.RegisterAsset("Fonts/BD_CartoonShout" + size + "x2", new Material { name = "BD_CartoonShout" + size + "x2" });
		}
	}

	// Scenes built so far: a new one is a scene load, also of the scene already loaded.
	public static int Built;

	public SceneBuilder()
	{
		Built++;
	}

	readonly List<Component> listed = new List<Component>();
	readonly Dictionary<string, GameObject> named = new Dictionary<string, GameObject>();
	readonly List<KeyValuePair<GameObject, Type>> made = new List<KeyValuePair<GameObject, Type>>();
	static readonly TextAsset font = new TextAsset("") { name = "BD_CartoonShout24_txt" };
	static readonly Material fontMaterial = new Material { name = "BD_CartoonShout24" };

	public void Add(params Type[] types)
	{
		foreach (Type t in types)
		{
			GameObject go = new GameObject(t.Name);
			listed.Add(AddWithCompanions(go, t));
		}
	}

	public T Get<T>() where T : Component
	{
		return listed.OfType<T>().First();
	}

	// The object a field of that name and type refers to (made on first use).
	public T Named<T>(string name) where T : Component
	{
		return (T)Resolve(name, typeof(T), null);
	}

	public void Fill()
	{
		Queue<Component> todo = new Queue<Component>(listed);
		while (todo.Count > 0)
		{
			Component c = todo.Dequeue();
			if (!IsGame(c.GetType())) continue;
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) continue;
				object v = f.GetValue(c);
				if (v != null && !(v is UnityEngine.Object o && !o)) continue;
				Type t = f.FieldType;
				if (t == typeof(string)) v = "";
				else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(t);
				else if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
				{
					int count = named.Count;
					v = Resolve(f.Name, t, c.GetType());
					if (named.Count > count && v is Component m && IsGame(m.GetType())) todo.Enqueue(m);
				}
				else continue;
				f.SetValue(c, v);
			}
		}
		Place();
		// The level select's rows are inside its scroll lists, the bonus maps' (Beach2 ... BMXGames4) in the bonus list.
		foreach (LevelSelectMenu menu in listed.OfType<LevelSelectMenu>())
			foreach (FieldInfo f in typeof(LevelSelectMenu).GetFields().Where(f => f.FieldType == typeof(UIListItemContainer)))
				((Component)f.GetValue(menu)).transform.parent = (Regex.IsMatch(f.Name, "[0-9]") ? menu.bonusLevelScrollList : menu.mainLevelScrollList).transform;
		foreach (KeyValuePair<GameObject, Type> m in made)
			SetFont(m.Key);
		foreach (Component c in listed)
			SetFont(c.gameObject);
	}

	object Resolve(string name, Type t, Type owner)
	{
		Component found = listed.FirstOrDefault(l => t.IsInstanceOfType(l));
		if (found != null && t != typeof(GameObject) && t != typeof(Transform)) return found;
		GameObject go;
		if (!named.TryGetValue(name, out go))
		{
			go = new GameObject(name);
			named[name] = go;
			made.Add(new KeyValuePair<GameObject, Type>(go, owner));
		}
		if (t == typeof(GameObject)) return go;
		return go.GetComponent(t) ?? AddWithCompanions(go, Concrete(t));
	}

	static Component AddWithCompanions(GameObject go, Type t)
	{
		Type[] more;
		if (Companions.TryGetValue(t, out more))
			foreach (Type m in more)
				if (go.GetComponent(m) == null) go.AddComponent(m);
		return go.GetComponent(t) ?? go.AddComponent(t);
	}

	static Type Concrete(Type t)
	{
		return t.IsAbstract ? t.Assembly.GetTypes().Where(c => !c.IsAbstract && t.IsAssignableFrom(c)).OrderBy(Depth).First() : t;
	}

	static int Depth(Type t)
	{
		return t == null ? 0 : 1 + Depth(t.BaseType);
	}

	static bool IsGame(Type t)
	{
		return t.Assembly == typeof(GlobalGameOptions).Assembly;
	}

	void Place()
	{
		Dictionary<string, GameObject> holders = new Dictionary<string, GameObject>();
		foreach (KeyValuePair<GameObject, Type> m in made)
		{
			string n = m.Key.name;
			if (m.Key.GetComponent<UIPanelBase>() != null)
			{
				m.Key.SetActive(false);
				holders[n.EndsWith("Panel") ? n.Substring(0, n.Length - 5) : n] = m.Key;
			}
			else if (m.Key.GetComponent<UIListItemContainer>() != null)
				holders[n.EndsWith("Container") ? n.Substring(0, n.Length - 9) : n] = m.Key;
		}
		foreach (KeyValuePair<GameObject, Type> m in made)
		{
			GameObject go = m.Key;
			if (go.GetComponent<UIPanelBase>() != null || go.GetComponent<UIPanelManager>() != null) continue;
			string key = Holder(holders, go, k => go.name.StartsWith(k)) ?? Holder(holders, go, k => InWords(go.name, k));
			GameObject parent = key != null ? holders[key] : null;
			if (parent == null && m.Value != null)
			{
				FieldInfo[] panels = m.Value.GetFields().Where(f => typeof(UIPanelBase).IsAssignableFrom(f.FieldType)).ToArray();
				if (panels.Length == 1 && named.ContainsKey(panels[0].Name)) parent = named[panels[0].Name];
			}
			if (parent != null) go.transform.parent = parent.transform;
		}
	}

	static string Holder(Dictionary<string, GameObject> holders, GameObject go, Func<string, bool> match)
	{
		return holders.Keys.Where(k => match(k) && holders[k] != go && (go.name != k + "Button" || holders[k].GetComponent<UIPanelBase>() == null))
			.OrderByDescending(k => k.Length).FirstOrDefault();
	}

	// The key's words come in the name in order, from its first word on: chooseDifficulty in chooseEasyDifficultyButton.
	static bool InWords(string name, string key)
	{
		string[] n = Regex.Split(name, "(?=[A-Z])"), k = Regex.Split(key, "(?=[A-Z])");
		int i = 0;
		foreach (string w in n)
			if (i < k.Length && w == k[i]) i++;
		return i == k.Length && n[0] == k[0];
	}

	public static void SetFont(GameObject go)
	{
		SpriteText st = go.GetComponent<SpriteText>();
		if (st == null) return;
		if (st.font == null) st.font = font;
		Renderer r = st.GetComponent<Renderer>() ?? st.gameObject.AddComponent<MeshRenderer>();
		if (r.sharedMaterial == null) r.sharedMaterial = fontMaterial;
	}
}
