// Stand-in for the engine player's loop: the build list, scene loading with deferred Awake, the
// messages by name, coroutines, destruction at the end of the frame. This is also the driving API
// of the host and the tests (SetBuildList, LoadLevel, Frame, GuiItems).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> s_objects = new List<GameObject>();
		static IList<Action> s_build_list = new List<Action>();
		static List<MonoBehaviour> s_setup_added;
		static int s_pending_level = -1;
		static readonly List<KeyValuePair<Object, float>> s_destroy = new List<KeyValuePair<Object, float>>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();

		// Seconds of one frame; the host runs frames of 1/30 s.
		public static float FixedStep = 1f / 30f;
		public static bool QuitRequested;
		public static int LoadedLevel;
		public static int FrameCount;
		public static readonly List<GuiItem> GuiItems = new List<GuiItem>();

		public static int LevelCount { get { return s_build_list.Count; } }
		public static void SetBuildList(IList<Action> scenes) { s_build_list = scenes; }

		internal static GameObject[] Objects { get { return s_objects.ToArray(); } }
		internal static void Register(GameObject go) { s_objects.Add(go); }

		// Everything back to a fresh start: no objects, no input, time zero, empty PlayerPrefs.
		public static void Reset()
		{
			foreach (GameObject go in Objects) DestroyNow(go);
			s_coroutines.Clear();
			s_destroy.Clear();
			s_pending_level = -1;
			QuitRequested = false;
			FrameCount = 0;
			GuiItems.Clear();
			Time.Reset();
			Input.Reset();
			GUI.Reset();
			Random.seed = 0;
			Application.platform = RuntimePlatform.WindowsPlayer;
			Screen.SetResolution(320, 480, false);
			PlayerPrefs.Open(null);
		}

		public static void RequestLevel(int ix)
		{
			if (ix < 0 || ix >= s_build_list.Count)
				Debug.LogError("Level " + ix + " is not in the build list");
			else
				s_pending_level = ix;
		}

		// Loads a level now: what is not kept goes, the setup builds the scene, then Awake runs.
		public static void LoadLevel(int ix)
		{
			s_pending_level = -1;
			foreach (GameObject go in Objects)
				if (go.transform.parent == null && !go.m_keep_on_load) DestroyNow(go);
			LoadedLevel = ix;
			s_setup_added = new List<MonoBehaviour>();
			List<MonoBehaviour> added = s_setup_added;
			try { s_build_list[ix](); }
			finally { s_setup_added = null; }
			foreach (MonoBehaviour b in added)
				if (b && b.gameObject.m_active && !b.m_awoken) Awake(b);
		}

		// One frame: Start, Update, coroutines, LateUpdate, OnGUI, then destruction and level loads.
		public static void Frame()
		{
			// The loop sends no FixedUpdate message, while Unity runs FixedUpdate on its own fixed
			// timestep alongside Update.
			FrameCount++;
			Time.Advance(FixedStep);
			Input.BeginFrame();
			foreach (MonoBehaviour b in Running())
				if (!b.m_started && Alive(b)) { b.m_started = true; Call(b, "Start", null); }
			foreach (MonoBehaviour b in Running())
				if (Alive(b)) Call(b, "Update", null);
			RunCoroutines();
			foreach (GameObject go in Objects)
				if (go.m_active)
					foreach (Component c in go.m_components.ToArray())
						if (c is ParticleEmitter e) e.Simulate(Time.deltaTime);
			foreach (MonoBehaviour b in Running())
				if (Alive(b)) Call(b, "LateUpdate", null);
			GuiItems.Clear();
			EventType click = Input.GuiEvent();
			if (click != EventType.Ignore) GuiPass(click);
			GuiPass(EventType.Repaint);
			ProcessDestroys();
			if (s_pending_level >= 0) LoadLevel(s_pending_level);
			Input.EndFrame();
		}

		/// <summary>
		/// Unity sends OnGUI a Layout event ahead of each other event. This pass order has no
		/// Layout event: it sends only the optional mouse event, then Repaint.
		/// </summary>
		static void GuiPass(EventType type)
		{
			foreach (MonoBehaviour b in Running())
			{
				if (!Alive(b)) continue;
				GUI.BeginPass(type);
				Call(b, "OnGUI", null);
			}
			GUI.BeginPass(EventType.Ignore);
		}

		static bool Alive(MonoBehaviour b) { return b && b.enabled && b.gameObject.m_active && b.m_awoken; }

		static List<MonoBehaviour> Running()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in s_objects)
				if (go.m_active)
					foreach (Component c in go.m_components)
						if (c is MonoBehaviour b && Alive(b)) list.Add(b);
			return list;
		}

		internal static void OnComponentAdded(Component c)
		{
			if (!(c is MonoBehaviour b)) return;
			if (s_setup_added != null) s_setup_added.Add(b);
			else if (b.gameObject.m_active) Awake(b);
		}

		internal static void OnActivated(GameObject go)
		{
			if (s_setup_added != null) return;
			foreach (Component c in go.m_components.ToArray())
				if (c is MonoBehaviour b && !b.m_awoken) Awake(b);
		}

		static void Awake(MonoBehaviour b)
		{
			// Only Awake is sent. Unity follows Awake with OnEnable for an enabled script, and
			// this stub sends no OnEnable after it.
			b.m_awoken = true;
			Call(b, "Awake", null);
		}

		// The message's method on the script's own type, most-derived declaration first, public or
		// not; the engine's own empty virtuals on MonoBehaviour are never taken.
		internal static MethodInfo FindMessage(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			if (s_methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public |
					BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
				if (found != null) break;
			}
			s_methods[key] = found;
			return found;
		}

		static bool Call(MonoBehaviour b, string name, object value)
		{
			MethodInfo m = FindMessage(b.GetType(), name);
			if (m == null) return false;
			object[] args = null;
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 1)
				args = new[] { Convert(value, ps[0].ParameterType) };
			try
			{
				object r = m.Invoke(b, args);
				if (r is IEnumerator routine) StartCoroutine(b, routine);
			}
			catch (TargetInvocationException e) { LogException(e.InnerException); }
			return true;
		}

		static object Convert(object value, Type type)
		{
			if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type.IsInstanceOfType(value)) return value;
			if (type.IsEnum) return Enum.ToObject(type, System.Convert.ToInt32(value));
			// The host names an object where a message takes one (a collider's or a sender's).
			if (value is string name && type == typeof(GameObject)) return GameObject.Find(name);
			if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type))
				return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
			return value;
		}

		internal static void LogException(Exception e)
		{
			Debug.LogError(e.ToString());
		}

		// SendMessage: every script of an active object that has the method gets it.
		internal static void SendMessage(GameObject go, string name, object value)
		{
			// When no script has the method, Call returns false and nothing is logged. Unity's
			// SendMessage, with its default RequireReceiver option, logs an error in that case.
			if (!go || !go.m_active) return;
			foreach (Component c in go.m_components.ToArray())
				if (c is MonoBehaviour b && b) Call(b, name, value);
		}

		public static void Send(string objectName, string message, object value)
		{
			GameObject go = GameObject.Find(objectName);
			if (!go) { Debug.Log("No active object named " + objectName); return; }
			SendMessage(go, message, value);
		}

		// Coroutines: the first step runs at once; null or a number waits a frame, WaitForSeconds
		// scaled time, a Coroutine its end, an IEnumerator runs nested. They stop with their object.
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine(owner, routine);
			co.m_frame = FrameCount;
			s_coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string method)
		{
			foreach (Coroutine co in s_coroutines)
				if (co.m_owner == owner && co.m_method == method) co.m_done = true;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (co.m_done || co.m_frame == FrameCount) continue;
				if (!co.m_owner || !co.m_owner.gameObject.m_active) { co.m_done = true; continue; }
				if (Waiting(co)) continue;
				Advance(co);
			}
			s_coroutines.RemoveAll(co => co.m_done);
		}

		static bool Waiting(Coroutine co)
		{
			if (co.m_wait is Coroutine other) return !other.m_done;
			if (co.m_wait is WaitForSeconds) return Time.time < co.m_until;
			if (co.m_wait is WWW www) return !www.isDone;
			return false;
		}

		static void Advance(Coroutine co)
		{
			while (!co.m_done)
			{
				IEnumerator top = co.m_stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { LogException(e); co.m_done = true; return; }
				if (!more)
				{
					co.m_stack.Pop();
					co.m_done = co.m_stack.Count == 0;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { co.m_stack.Push(nested); continue; }
				if (y is WaitForSeconds w) co.m_until = Time.time + w.m_seconds;
				co.m_wait = y;
				return;
			}
		}

		// Destruction at the end of the frame, or once game time reaches the asked delay.
		internal static void ScheduleDestroy(Object obj, float t)
		{
			s_destroy.Add(new KeyValuePair<Object, float>(obj, t > 0 ? Time.time + t : float.NegativeInfinity));
		}

		static void ProcessDestroys()
		{
			foreach (KeyValuePair<Object, float> d in s_destroy.ToArray())
				if (Time.time >= d.Value)
				{
					s_destroy.Remove(d);
					DestroyNow(d.Key);
				}
		}

		/// <summary>
		/// Unity sends OnDestroy (and OnDisable) to destroyed scripts, and this stub sends neither.
		/// A Transform passed alone is skipped here without the error Unity logs for it.
		/// </summary>
		internal static void DestroyNow(Object obj)
		{
			if (obj is GameObject go)
			{
				if (go.m_destroyed) return;
				foreach (Transform t in go.transform.SelfAndDescendants())
				{
					t.gameObject.m_destroyed = true;
					foreach (Component c in t.gameObject.m_components) c.m_destroyed = true;
					s_objects.Remove(t.gameObject);
				}
				go.transform.parent?.Children.Remove(go.transform);
			}
			else if (obj is Component c && !(obj is Transform))
			{
				c.m_destroyed = true;
				c.gameObject.m_components.Remove(c);
			}
		}

		// Instantiate: a copy of the whole hierarchy; references inside it point at the copies and
		// arrays are copied, as the engine's serialized copy does.
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(src, null, map);
			copy.name = src.name + "(Clone)";
			foreach (Object o in map.Values)
				if (o is Component c && !(o is Transform)) Remap(c, map);
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			foreach (Transform t in copy.transform.SelfAndDescendants())
				foreach (Component c in t.gameObject.m_components.ToArray())
					OnComponentAdded(c);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name);
			go.m_active = src.m_active;
			go.layer = src.layer;
			go.tag = src.tag;
			map[src] = go;
			map[src.transform] = go.transform;
			if (parent != null) go.transform.parent = parent;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.m_components)
			{
				if (c is Transform) continue;
				Component cc = (Component)c.MemberwiseCopy();
				cc.m_game_object = go;
				if (cc is MonoBehaviour b) { b.m_awoken = false; b.m_started = false; }
				go.m_components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in src.transform.Children.ToArray())
				CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		/// <summary>
		/// Only fields that hold an Object from the copied tree, and array fields, are rewritten. A
		/// List&lt;T&gt; field is left as the copy produced it, whereas Unity's serialized copy
		/// gives the clone its own list.
		/// </summary>
		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public |
					BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					if (v is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
					else if (v is Array a)
					{
						Array copy = (Array)a.Clone();
						for (int i = 0; i < copy.Length; i++)
							if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object me)) copy.SetValue(me, i);
						f.SetValue(c, copy);
					}
				}
		}
	}

	// One item the GUI drew in the last frame, in screen pixels (y down).
	public sealed class GuiItem
	{
		public string Kind, Text, Style;
		public Rect Rect;
		public bool Enabled;
		public override string ToString()
		{
			return string.Format("{0} \"{1}\" [{2:0},{3:0} {4:0}x{5:0}]{6}{7}", Kind, Text, Rect.x, Rect.y,
				Rect.width, Rect.height, string.IsNullOrEmpty(Style) ? "" : " " + Style, Enabled ? "" : " (disabled)");
		}
	}
}
