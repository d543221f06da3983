// Plain stand-in for the Unity engine: the player loop (messages by name, frames, invokes, coroutines,
// deferred destroy, scene loading, box-overlap trigger/collision messages). Driven by Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Runs the player loop when Host.Frame calls Frame: Start for newly enabled behaviours, fixed
	/// steps each followed by a box-overlap physics pass, due invokes, Update, coroutines,
	/// LateUpdate, OnGUI, end-of-frame coroutines, deferred destroys, then a pending scene load.
	/// Messages are looked up by name through reflection and cached per type, and Refresh keeps
	/// Awake, OnEnable and OnDisable in step with activation.
	/// </summary>
	internal static class Engine
	{
		internal class Pending
		{
			public MonoBehaviour target;
			public string method;
			public float time;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Pending> invokes = new List<Pending>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		internal static readonly List<Object> destroys = new List<Object>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
		internal static int suspend;
		static bool building;
		static int endPhase;
		static float fixedTime;

		internal static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			invokes.Clear();
			coroutines.Clear();
			scenes.Clear();
			destroys.Clear();
			contacts.Clear();
			suspend = 0;
			building = false;
			fixedTime = 0f;
		}

		// ---- messages ----

		static MethodInfo Find(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters);
			methods[(type, name)] = found;
			return found;
		}

		// Calls the method by name, with the argument when it takes one; exceptions are logged, as Unity does.
		internal static object Call(MonoBehaviour b, string name, object arg = null)
		{
			MethodInfo m = Find(b.GetType(), name);
			if (m == null) return null;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { arg != null && ps[0].ParameterType.IsInstanceOfType(arg) ? arg : null };
			try
			{
				return m.Invoke(b, args);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
				return null;
			}
		}

		internal static void Report(Exception e)
		{
			Host.Exceptions.Add(e);
			Host.Log("Exception: " + e);
		}

		static void Send(GameObject go, string name, object arg)
		{
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
				if (!b.destroyed) Call(b, name, arg);
		}

		internal static IEnumerable<MonoBehaviour> Live()
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && !go.IsAsset)
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour b && !b.destroyed) yield return b;
		}

		static void Each(string name, bool needStart)
		{
			foreach (MonoBehaviour b in Live())
				if (b.isOn && (b.started || !needStart)) Call(b, name);
		}

		// Brings the Awake/OnEnable/OnDisable state of the behaviours under go (or just one) up to date.
		internal static void Refresh(GameObject go, Component only = null)
		{
			if (suspend > 0 || building || go.destroyed || go.IsAsset) return;
			if (only != null)
			{
				if (only is MonoBehaviour b) Sync(b);
				return;
			}
			foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>(true))
				Sync(b);
		}

		static void Sync(MonoBehaviour b)
		{
			if (b.destroyed) return;
			GameObject go = b.gameObject;
			if (go.activeInHierarchy && !b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake");
				if (b.destroyed) return;
				Call(b, "OnApplicationPause", false);
			}
			bool on = go.activeInHierarchy && b.enabled && b.awoken;
			if (on && !b.isOn)
			{
				b.isOn = true;
				Call(b, "OnEnable");
			}
			else if (!on && b.isOn)
			{
				b.isOn = false;
				Call(b, "OnDisable");
			}
			if (!go.activeInHierarchy)
				foreach (Coroutine co in coroutines)
					if (co.owner == (object)b) co.done = true;
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = b, routine = routine };
			coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			co.frame = Time.frameCount;
			try
			{
				if (!co.routine.MoveNext())
				{
					co.done = true;
					return;
				}
			}
			catch (Exception e)
			{
				Report(e);
				co.done = true;
				return;
			}
			co.wait = co.routine.Current;
			if (co.wait is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
			co.endPhase = endPhase;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.owner.destroyed) co.done = true;
				if (co.done) continue;
				if (endOfFrame != co.wait is WaitForEndOfFrame) continue;
				if (endOfFrame ? co.endPhase >= endPhase : co.frame >= Time.frameCount) continue;
				if (co.wait is WaitForSeconds && Time.time < co.resumeAt) continue;
				Step(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		// ---- destroy ----

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			Component[] doomed = go != null ? go.GetComponentsInChildren<Component>(true) : obj is Component c ? new[] { c } : new Component[0];
			bool messages = (go ?? (obj as Component)?.gameObject)?.IsAsset == false;
			if (messages)
			{
				foreach (MonoBehaviour b in doomed.OfType<MonoBehaviour>())
					if (b.isOn)
					{
						b.isOn = false;
						Call(b, "OnDisable");
					}
				foreach (MonoBehaviour b in doomed.OfType<MonoBehaviour>())
					if (b.awoken) Call(b, "OnDestroy");
			}
			if (go != null)
			{
				go.transform.Unlink();
				foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
				{
					t.gameObject.destroyed = true;
					objects.Remove(t.gameObject);
				}
			}
			else if (obj is Component comp)
				comp.gameObject.components.Remove(comp);
			foreach (Component d in doomed) d.destroyed = true;
			obj.destroyed = true;
			invokes.RemoveAll(p => p.target.destroyed);
		}

		// ---- scenes ----

		internal static void LoadScene(int index)
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.asset && !go.dontDestroy) DestroyNow(go);
			Application.loadedLevel = index;
			Time.timeSinceLevelLoad = 0f;
			building = true;
			try
			{
				scenes[index]();
			}
			finally
			{
				building = false;
			}
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null) Refresh(go);
		}

		// ---- the frame ----

		internal static void Frame()
		{
			// Every frame advances a fixed 1/30 s scaled by timeScale, unlike Unity, where the
			// frame time follows the real clock.
			float dt = Host.FrameTime * Time.timeScale;
			Time.frameCount++;
			Time.realtimeSinceStartup += Host.FrameTime;
			Time.deltaTime = dt;
			Time.time += dt;
			Time.timeSinceLevelLoad += dt;

			foreach (MonoBehaviour b in Live())
				if (b.isOn && !b.started)
				{
					b.started = true;
					Call(b, "Start");
				}

			float time = Time.time;
			while (Time.fixedDeltaTime > 0f && fixedTime + Time.fixedDeltaTime <= time)
			{
				fixedTime += Time.fixedDeltaTime;
				Time.time = fixedTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Each("FixedUpdate", true);
				Physics();
			}
			Time.time = time;
			Time.deltaTime = dt;

			List<Pending> due = invokes.Where(p => p.time <= time).OrderBy(p => p.time).ToList();
			invokes.RemoveAll(due.Contains);
			foreach (Pending p in due)
				if (!p.target.destroyed) Call(p.target, p.method);

			Each("Update", true);
			RunCoroutines(false);
			Each("LateUpdate", true);

			GUI.labels.Clear();
			GUI.click = Host.pendingClick;
			Host.pendingClick = null;
			Each("OnGUI", false);
			GUI.click = null;
			Host.GuiLabels = GUI.labels.Select(GUI.Normalise).ToList();

			endPhase++;
			RunCoroutines(true);
			foreach (Object d in destroys.ToArray()) DestroyNow(d);
			destroys.Clear();
			if (Application.pendingLevel >= 0)
			{
				int level = Application.pendingLevel;
				Application.pendingLevel = -1;
				LoadScene(level);
			}
			for (int i = Input.list.Count - 1; i >= 0; i--)
			{
				Touch t = Input.list[i];
				if (t.phase == TouchPhase.Ended) Input.list.RemoveAt(i);
				else Input.list[i] = new Touch { position = t.position, phase = TouchPhase.Stationary };
			}
		}

		// ---- physics: world boxes of active enabled colliders; messages on both objects ----

		static void Physics()
		{
			List<Collider> cols = new List<Collider>();
			foreach (GameObject go in objects)
				if (!go.IsAsset && go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is Collider col && col.enabled) cols.Add(col);
			Vector3[] min = new Vector3[cols.Count], max = new Vector3[cols.Count];
			Rigidbody[] rb = new Rigidbody[cols.Count];
			for (int i = 0; i < cols.Count; i++)
			{
				Box(cols[i], out min[i], out max[i]);
				rb[i] = cols[i].attachedRigidbody;
			}
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < cols.Count; i++)
			{
				if (rb[i] == null) continue;
				for (int j = 0; j < cols.Count; j++)
				{
					Collider a = cols[i], b = cols[j];
					if ((rb[j] != null && j <= i) || rb[i] == rb[j] || a.gameObject == b.gameObject) continue;
					if (min[i].x <= max[j].x && min[j].x <= max[i].x && min[i].y <= max[j].y && min[j].y <= max[i].y
						&& min[i].z <= max[j].z && min[j].z <= max[i].z)
						now.Add(a.id < b.id ? (a, b) : (b, a));
				}
			}
			// Collision messages receive the other Collider rather than a Collision, and
			// OnCollisionStay and OnCollisionExit are never sent, unlike Unity, which sends both.
			foreach ((Collider a, Collider b) in now)
			{
				bool trigger = a.isTrigger || b.isTrigger;
				if (contacts.Contains((a, b)))
				{
					if (trigger) Deliver(a, b, "OnTriggerStay");
				}
				else Deliver(a, b, trigger ? "OnTriggerEnter" : "OnCollisionEnter");
			}
			foreach ((Collider a, Collider b) in contacts)
				if (!now.Contains((a, b)) && (a.isTrigger || b.isTrigger) && cols.Contains(a) && cols.Contains(b))
					Deliver(a, b, "OnTriggerExit");
			contacts = now;
		}

		/// <summary>
		/// Colliders other than BoxCollider are treated as a unit cube around their transform, and
		/// every box becomes axis-aligned world bounds, unlike Unity, which tests each collider's
		/// real shape.
		/// </summary>
		static void Box(Collider c, out Vector3 min, out Vector3 max)
		{
			BoxCollider box = c as BoxCollider;
			Vector3 h = (box ? box.size : Vector3.one) / 2f, cc = box ? box.center : Vector3.zero;
			min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			max = -min;
			for (int k = 0; k < 8; k++)
			{
				Vector3 p = c.transform.TransformPoint(new Vector3(cc.x + ((k & 1) == 0 ? -h.x : h.x), cc.y + ((k & 2) == 0 ? -h.y : h.y), cc.z + ((k & 4) == 0 ? -h.z : h.z)));
				min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
				max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
			}
		}

		static void Deliver(Collider a, Collider b, string message)
		{
			foreach ((Collider self, Collider other) in new[] { (a, b), (b, a) })
			{
				if (self.destroyed || other.destroyed) continue;
				Send(self.gameObject, message, other);
				Rigidbody r = self.attachedRigidbody;
				if (r != null && r.gameObject != self.gameObject) Send(r.gameObject, message, other);
			}
		}
	}
}
