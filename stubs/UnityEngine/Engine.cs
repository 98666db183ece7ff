// Stand-in for the engine's player loop: frames, script messages, object lifetime, Instantiate; driven by the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameStep = 1f / 60f;
		public static event Action OnReset;

		internal static readonly List<GameObject> s_Roots = new List<GameObject>();
		internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		private static readonly List<KeyValuePair<Object, float>> s_Doomed = new List<KeyValuePair<Object, float>>();
		private static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> s_Methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
		private static Collider2D s_MouseTarget;

		public static GameObject NewAsset(string name) { return new GameObject(name, true); }

		public static void Run(float seconds)
		{
			for (int i = 0, n = (int)Math.Ceiling(seconds / FrameStep - 1e-3); i < n; i++) Step();
		}

		public static void Step()
		{
			// Every clock moves by a fixed 1/60 s per step, with deltaTime scaled by timeScale,
			// and realtimeSinceStartup counts steps too; Unity measures frame time and follows the
			// wall clock.
			Time.unscaledDeltaTime = FrameStep;
			Time.deltaTime = FrameStep * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.unscaledTime += FrameStep;
			Time.realtimeSinceStartup += FrameStep;
			Time.frameCount++;

			MonoBehaviour[] bs = s_Behaviours.ToArray();
			foreach (MonoBehaviour b in bs)
				if (!b.m_Started && b.m_Awoken && b.enabled && b.m_GameObject.m_Live)
				{
					b.m_Started = true;
					IEnumerator e = Send(b, "Start") as IEnumerator;
					if (e != null) b.StartCoroutine(e);
				}
			Call(bs, "Update");
			foreach (Coroutine c in s_Coroutines.ToArray())
				if (c.m_Done) s_Coroutines.Remove(c);
				else if (c.m_Owner.m_GameObject.m_Live && c.Ready()) c.Advance();
			Call(s_Behaviours.ToArray(), "LateUpdate");
			// Physics runs once per frame, after LateUpdate, over the scaled frame time, and no
			// FixedUpdate is sent; Unity steps physics on its fixed timestep, with FixedUpdate,
			// before Update.
			Physics2D.Step(Time.deltaTime);
			MouseMessages();
			Input.s_Touches.Clear();
			Input.s_WasPressed = Input.s_Pressed;
			foreach (KeyValuePair<Object, float> d in s_Doomed.ToArray())
				if (d.Value <= Time.time + 1e-4f) { s_Doomed.Remove(d); DestroyNow(d.Key); }
		}

		static void Call(MonoBehaviour[] bs, string msg)
		{
			foreach (MonoBehaviour b in bs)
				if (b.m_Started && b.enabled && !b.m_Destroyed && b.m_GameObject.m_Live) Send(b, msg);
		}

		/// <summary>
		/// Only OnMouseDown, OnMouseDrag and OnMouseUp are sent, after LateUpdate; Unity also sends
		/// OnMouseEnter, OnMouseOver, OnMouseExit and OnMouseUpAsButton, and sends mouse messages
		/// before Update.
		/// </summary>
		static void MouseMessages()
		{
			bool down = Input.s_Pressed && !Input.s_WasPressed, up = !Input.s_Pressed && Input.s_WasPressed;
			if (down)
			{
				Camera cam = Camera.main;
				s_MouseTarget = cam == null ? null : Physics2D.Pick(cam.ScreenToWorldPoint(Input.mousePosition));
				if (s_MouseTarget != null) SendAll(s_MouseTarget.gameObject, "OnMouseDown", null);
			}
			else if (Input.s_Pressed && s_MouseTarget) SendAll(s_MouseTarget.gameObject, "OnMouseDrag", null);
			else if (up && s_MouseTarget)
			{
				SendAll(s_MouseTarget.gameObject, "OnMouseUp", null);
				s_MouseTarget = null;
			}
		}

		/// <summary>
		/// Raises quitting and sends OnApplicationQuit but destroys nothing, while on a Unity
		/// player's quit scripts then get OnDisable and OnDestroy.
		/// </summary>
		public static void Quit()
		{
			Application.RaiseQuitting();
			foreach (MonoBehaviour b in s_Behaviours.ToArray()) if (b.m_Awoken && b.m_GameObject.m_Live) Send(b, "OnApplicationQuit");
		}

		public static void Reset()
		{
			foreach (GameObject go in s_Roots.ToArray()) DestroyNow(go);
			s_Roots.Clear(); s_Behaviours.Clear(); s_Coroutines.Clear(); s_Doomed.Clear();
			Physics2D.Clear();
			Camera.s_Cameras.Clear();
			s_MouseTarget = null;
			Time.time = Time.deltaTime = Time.unscaledTime = Time.unscaledDeltaTime = Time.realtimeSinceStartup = 0;
			Time.frameCount = 0;
			Time.timeScale = 1;
			Input.Reset();
			if (OnReset != null) OnReset();
			Resources.Clear();
		}

		// ---- messages ----
		internal static object Send(MonoBehaviour b, string name, object arg = null)
		{
			MethodInfo m = Find(b.GetType(), name);
			if (m == null) return null;
			try { return m.Invoke(b, m.GetParameters().Length == 0 ? null : new object[] { arg }); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
		}
		internal static void SendAll(GameObject go, string name, object arg)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && b.m_Awoken && !b.m_Destroyed && go.m_Live) Send(b, name, arg);
			}
		}
		static MethodInfo Find(Type type, string name)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
			MethodInfo found;
			if (s_Methods.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsAbstract) { found = m; break; }
			return s_Methods[key] = found;
		}

		// ---- lifetime ----
		internal static void Added(Component c)
		{
			Physics2D.Register(c);
			if (c is Camera) Camera.s_Cameras.Add((Camera)c);
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null) return;
			s_Behaviours.Add(b);
			if (c.m_GameObject.m_Live) Wake(b);
		}

		static void Wake(MonoBehaviour b)
		{
			if (!b.m_Awoken) { b.m_Awoken = true; Send(b, "Awake"); }
			if (b.enabled && !b.m_Destroyed && b.m_GameObject.m_Live) Send(b, "OnEnable");
		}

		internal static void RefreshLive(GameObject go)
		{
			Transform p = go.transform.parent;
			bool live = !go.m_Destroyed && go.m_ActiveSelf && (p == null ? !go.m_Asset : p.gameObject.m_Live);
			if (live == go.m_Live) return;
			go.m_Live = live;
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b.m_Destroyed) continue;
				if (live) Wake(b);
				else
				{
					if (b.m_Awoken && b.enabled) Send(b, "OnDisable");
					b.StopAllCoroutines();
				}
			}
			foreach (Transform ch in go.transform.m_Children.ToArray()) RefreshLive(ch.gameObject);
		}

		internal static IEnumerable<GameObject> SceneObjects()
		{
			List<GameObject> all = new List<GameObject>();
			foreach (GameObject r in s_Roots.ToArray()) AddTree(r, all);
			return all;
		}
		static void AddTree(GameObject go, List<GameObject> all)
		{
			if (go.m_Destroyed) return;
			all.Add(go);
			foreach (Transform c in go.transform.m_Children) AddTree(c.gameObject, all);
		}

		internal static void Destroy(Object o, float t = 0f)
		{
			if (o) s_Doomed.Add(new KeyValuePair<Object, float>(o, Time.time + t));
		}

		internal static void DestroyNow(Object o)
		{
			if (!o) return;
			GameObject go = o as GameObject;
			Component comp = o as Component;
			if (go != null)
			{
				go.m_Destroyed = true;
				RefreshLive(go);
				SendDestroy(go);
				Transform p = go.transform.parent;
				if (p != null) p.m_Children.Remove(go.transform);
				else s_Roots.Remove(go);
			}
			else if (comp is Transform) return;
			else if (comp != null)
			{
				MonoBehaviour b = comp as MonoBehaviour;
				if (b != null)
				{
					if (b.m_Awoken && b.enabled && b.m_GameObject.m_Live) Send(b, "OnDisable");
					b.StopAllCoroutines();
					if (b.m_Awoken) Send(b, "OnDestroy");
				}
				Forget(comp);
				comp.m_GameObject.m_Components.Remove(comp);
			}
			o.m_Destroyed = true;
		}
		static void SendDestroy(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && b.m_Awoken && !b.m_Destroyed) Send(b, "OnDestroy");
				Forget(c);
				c.m_Destroyed = true;
			}
			foreach (Transform ch in go.transform.m_Children.ToArray()) { ch.gameObject.m_Destroyed = true; SendDestroy(ch.gameObject); }
		}
		static void Forget(Component c)
		{
			if (c is MonoBehaviour) { s_Behaviours.Remove((MonoBehaviour)c); ((MonoBehaviour)c).StopAllCoroutines(); }
			else if (c is Camera) Camera.s_Cameras.Remove((Camera)c);
			else Physics2D.Unregister(c);
		}

		// ---- Instantiate ----
		internal static Object Clone(Object original, Transform parent)
		{
			GameObject src = original is Component ? ((Component)original).gameObject : original as GameObject;
			if (src == null) return original.Copy();
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> comps = new List<Component>();
			GameObject g = CopyTree(src, map, comps);
			g.name = src.name + "(Clone)";
			foreach (Component c in comps) { CopyFields(c, (Component)map[c], map); Added((Component)map[c]); }
			g.m_Asset = false;
			if (parent != null) { g.transform.m_Parent = parent; parent.m_Children.Add(g.transform); }
			else s_Roots.Add(g);
			RefreshLive(g);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<Component> comps)
		{
			GameObject g = new GameObject(src.name, true, (Transform)Activator.CreateInstance(src.transform.GetType(), true));
			g.m_Live = false;
			g.tag = src.tag; g.layer = src.layer; g.m_ActiveSelf = src.m_ActiveSelf;
			map[src] = g;
			map[src.transform] = g.transform;
			comps.Add(src.transform);
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.m_GameObject = g;
				g.m_Components.Add(n);
				map[c] = n;
				comps.Add(c);
			}
			foreach (Transform ch in src.transform.m_Children)
			{
				if (ch.m_Destroyed) continue;
				GameObject cg = CopyTree(ch.gameObject, map, comps);
				cg.m_Asset = false;
				cg.transform.m_Parent = g.transform;
				g.transform.m_Children.Add(cg.transform);
			}
			return g;
		}

		// Engine types copy every field; scripts copy what the engine serializes (public or [SerializeField]).
		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				bool engine = t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					// A script's public readonly field is copied here, though Unity does not
					// serialize readonly fields.
					if (!engine && (!(f.IsPublic || f.IsDefined(typeof(SerializeField), true)) || typeof(Delegate).IsAssignableFrom(f.FieldType))) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map));
				}
			}
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			// A null field stays null, while Unity fills a null field of a [Serializable] class
			// type with a new instance.
			if (v == null || v is string || v.GetType().IsValueType) return v;
			object m;
			if (v is Object) return map.TryGetValue(v, out m) ? m : v;
			Type t = v.GetType();
			if (v is Array)
			{
				Array a = (Array)v, n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)Activator.CreateInstance(t);
				foreach (object o in (IList)v) l.Add(CopyValue(o, map));
				return l;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && !(v is Delegate))
			{
				object n = Activator.CreateInstance(t, true);
				CopyFields(v, n, map);
				return n;
			}
			// Other references, such as a Dictionary, are shared with the original; Unity does not
			// serialize them, so its clone keeps the values its field initializers give.
			return v;
		}
	}
}
