// Stand-in for the Unity player loop (Unity engine): lifecycle callbacks, frames, coroutines, 2D triggers, Destroy, scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static string ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static List<string> Errors = new List<string>();
		public static TimeSpan ClockOffset;
		public static bool QuitRequested;
		public static List<string> OpenedURLs = new List<string>();
		public static DateTime Now() { return DateTime.Now + ClockOffset; }

		internal static List<GameObject> s_Objects = new List<GameObject>();
		internal static List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> s_Coroutines = new List<Coroutine>();
		internal static List<KeyValuePair<Object, float>> s_DestroyQueue = new List<KeyValuePair<Object, float>>();
		internal static List<Action> s_NextFrame = new List<Action>();
		internal static HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
		internal static bool s_BuildingTemplate, s_InFixed;
		internal static string s_PendingScene;
		static HashSet<KeyCode> s_PendingKeys = new HashSet<KeyCode>();
		internal static List<BoxCollider2D> s_Colliders = new List<BoxCollider2D>();
		static HashSet<long> s_Touching = new HashSet<long>();
		static string s_SceneFile;
		static double s_FixedAccum;

		public static void Start(string sceneFile)
		{
			s_SceneFile = Path.GetFullPath(sceneFile);
			LoadSceneFile(s_SceneFile);
		}

		public static void Frame(float deltaSeconds)
		{
			WWW.WaitPending();
			Time.Advance(deltaSeconds);
			s_Keys = s_PendingKeys;
			s_PendingKeys = new HashSet<KeyCode>();

			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (!mb.m_Started && mb.m_OnEnableCalled && !mb.m_Destroyed)
				{
					mb.m_Started = true;
					Call(mb, "Start");
				}

			// Unlike Unity, which caps catch-up with Time.maximumDeltaTime, every whole fixed step
			// owed is run: with fixedDeltaTime 0.02 a 0.1 s frame runs FixedUpdate and the trigger
			// pass five times.
			s_FixedAccum += Time.deltaTime;
			while (s_FixedAccum >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0)
			{
				s_FixedAccum -= Time.fixedDeltaTime;
				Time.s_FixedTime += Time.fixedDeltaTime;
				s_InFixed = true;
				Each("FixedUpdate");
				s_InFixed = false;
				Triggers();
			}

			Each("Update");
			Action[] later = s_NextFrame.ToArray();
			s_NextFrame.Clear();
			foreach (Action a in later) Guard(a);
			RunCoroutines();
			Each("LateUpdate");

			for (int i = 0; i < s_DestroyQueue.Count; ++i)
				if (s_DestroyQueue[i].Value <= Time.time)
				{
					Object o = s_DestroyQueue[i].Key;
					s_DestroyQueue.RemoveAt(i--);
					DestroyNow(o);
				}
			s_Behaviours.RemoveAll(mb => mb.m_Destroyed);

			if (s_PendingScene != null)
			{
				string name = s_PendingScene;
				s_PendingScene = null;
				foreach (GameObject go in s_Objects.ToArray())
					if (go.m_Transform.m_Parent == null && !go.m_Persistent) DestroyNow(go);
				string file = Path.Combine(Path.GetDirectoryName(s_SceneFile), name + ".scene");
				// A scene name with no matching .scene file reloads the starting scene, where
				// Unity would log an error and load nothing.
				LoadSceneFile(File.Exists(file) ? file : s_SceneFile);
			}
		}

		public static void Run(float seconds)
		{
			// Frames keep step with the wall clock: the game also times flights with DateTime.UtcNow.
			double start = Time.s_Unscaled, end = start + seconds;
			System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
			while (Time.s_Unscaled < end - 1e-6)
			{
				Frame(1f / 30f);
				double ahead = Time.s_Unscaled - start - clock.Elapsed.TotalSeconds;
				if (ahead > 0) System.Threading.Thread.Sleep(TimeSpan.FromSeconds(ahead));
			}
		}

		public static void Pause(bool paused)
		{
			if (paused) PlayerPrefs.Save();
			foreach (MonoBehaviour mb in Live()) Call(mb, "OnApplicationPause", paused);
		}

		public static void Quit()
		{
			foreach (MonoBehaviour mb in Live()) Call(mb, "OnApplicationQuit");
			PlayerPrefs.Save();
		}

		public static void PressKey(KeyCode key) { s_PendingKeys.Add(key); }

		public static void Shutdown()
		{
			for (int pass = 0; pass < 5 && s_Objects.Count > 0; ++pass)
				foreach (GameObject go in s_Objects.ToArray())
					if (go.m_Transform.m_Parent == null) DestroyNow(go);
			s_Objects.Clear();
			s_Behaviours.Clear();
			s_Coroutines.Clear();
			s_DestroyQueue.Clear();
			s_NextFrame.Clear();
			s_Touching.Clear();
			s_Colliders.Clear();
			s_Keys.Clear();
			s_PendingKeys.Clear();
			s_PendingScene = null;
			s_FixedAccum = 0;
			WWW.WaitPending();
			Resources.s_Cache.Clear();
			PlayerPrefs.s_Prefs = null;
			Time.Reset();
			Errors.Clear();
			OpenedURLs.Clear();
			QuitRequested = false;
			ClockOffset = TimeSpan.Zero;
		}

		static List<MonoBehaviour> Live() { return s_Behaviours.FindAll(mb => !mb.m_Destroyed && mb.m_GameObject.m_Active); }

		static void Each(string method)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (mb.m_Started && mb.m_OnEnableCalled && !mb.m_Destroyed) Call(mb, method);
		}

		internal static void LogException(Exception e)
		{
			while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			Errors.Add(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
			Console.Error.WriteLine(e);
		}

		static void Guard(Action a) { try { a(); } catch (Exception e) { LogException(e); } }

		// ---- callbacks by name, as Unity finds them (any access, declared anywhere below MonoBehaviour)
		static Dictionary<Type, Dictionary<string, MethodInfo>> s_Methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		internal static MethodInfo FindMethod(Type type, string name)
		{
			Dictionary<string, MethodInfo> byName;
			if (!s_Methods.TryGetValue(type, out byName)) s_Methods[type] = byName = new Dictionary<string, MethodInfo>();
			MethodInfo m;
			if (byName.TryGetValue(name, out m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsGenericMethodDefinition) { m = mi; break; }
			byName[name] = m;
			return m;
		}

		internal static void Call(MonoBehaviour mb, string name, object arg = null)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m == null) return;
			try
			{
				object r = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new object[] { arg });
				if (r is IEnumerator) StartCoroutine(mb, (IEnumerator)r, null);
			}
			catch (Exception e) { LogException(e); }
		}

		// ---- components and activation
		internal static Component CreateComponent(GameObject go, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = go;
			go.m_Components.Add(c);
			if (c is BoxCollider2D) s_Colliders.Add((BoxCollider2D)c);
			return c;
		}

		internal static Component AddComponent(GameObject go, Type type, bool fill)
		{
			if (type == typeof(Transform)) return go.m_Transform;
			Component c = CreateComponent(go, type);
			if (fill) Prefab.FillBlanks(c);
			if (go.m_Active) Activate(c);
			return c;
		}

		// Active flags of the whole subtree change first, then the callbacks run (Awake may look at its children).
		internal static void Refresh(params GameObject[] gos)
		{
			List<GameObject> changed = new List<GameObject>();
			foreach (GameObject go in gos) Mark(go, changed);
			foreach (GameObject go in changed)
			{
				bool now = go.m_Active;
				foreach (Component c in go.m_Components.ToArray())
				{
					if (go.m_Active != now) break;
					if (now) Activate(c); else Deactivate(c);
				}
			}
		}

		static void Mark(GameObject go, List<GameObject> changed)
		{
			Transform p = go.m_Transform.m_Parent;
			bool now = go.m_ActiveSelf && !go.m_Template && !go.m_Destroyed && (p == null || p.m_GameObject.m_Active);
			if (now == go.m_Active) return;
			go.m_Active = now;
			changed.Add(go);
			foreach (Transform t in go.m_Transform.m_Children) Mark(t.m_GameObject, changed);
		}

		static void Activate(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.m_Destroyed) return;
			if (!mb.m_Awoken)
			{
				mb.m_Awoken = true;
				s_Behaviours.Add(mb);
				Call(mb, "Awake");
			}
			if (mb.m_Enabled && !mb.m_OnEnableCalled && mb.m_GameObject.m_Active && !mb.m_Destroyed)
			{
				mb.m_OnEnableCalled = true;
				Call(mb, "OnEnable");
			}
		}

		static void Deactivate(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return;
			if (mb.m_OnEnableCalled)
			{
				mb.m_OnEnableCalled = false;
				Call(mb, "OnDisable");
			}
			StopCoroutines(mb, co => true);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || !mb.m_Awoken || !mb.m_GameObject.m_Active || mb.m_Destroyed) return;
			if (mb.m_Enabled && !mb.m_OnEnableCalled) { mb.m_OnEnableCalled = true; Call(mb, "OnEnable"); }
			else if (!mb.m_Enabled && mb.m_OnEnableCalled) { mb.m_OnEnableCalled = false; Call(mb, "OnDisable"); }
		}

		internal static void DestroyNow(Object o)
		{
			if (ReferenceEquals(o, null) || o.m_Destroyed) return;
			GameObject go = o as GameObject;
			if (go != null)
			{
				foreach (Transform t in go.m_Transform.m_Children.ToArray()) DestroyNow(t.m_GameObject);
				foreach (Component c in go.m_Components.ToArray()) DestroyComponent(c);
				go.m_Destroyed = true;
				go.m_Active = false;
				if (go.m_Transform.m_Parent != null) go.m_Transform.m_Parent.m_Children.Remove(go.m_Transform);
				s_Objects.Remove(go);
			}
			else if (o is Transform) DestroyNow(((Transform)o).m_GameObject);
			else if (o is Component) { DestroyComponent((Component)o); ((Component)o).m_GameObject.m_Components.Remove((Component)o); }
			else o.m_Destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.m_Destroyed) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				Deactivate(mb);
				if (mb.m_Awoken) Call(mb, "OnDestroy");
			}
			c.m_Destroyed = true;
		}

		// ---- Instantiate
		internal static Object Clone(Object original, Transform parent, bool worldStays, bool hasPos, Vector3 pos, Quaternion rot)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original is Component ? ((Component)original).m_GameObject : original as GameObject;
			if (src == null) return original.CloneAsset();
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<GameObject> made = new List<GameObject>();
			bool building = s_BuildingTemplate;
			s_BuildingTemplate = true;
			GameObject copy;
			try { copy = CopyTree(src, map, made); }
			finally { s_BuildingTemplate = building; }
			foreach (KeyValuePair<Object, Object> kv in map)
				if (kv.Key is Component && !(kv.Key is Transform)) Prefab.CopyFields((Component)kv.Key, (Component)kv.Value, map);
			copy.name = src.name + "(Clone)";
			if (parent != null) copy.m_Transform.SetParent(parent, worldStays);
			if (hasPos) { copy.m_Transform.position = pos; copy.m_Transform.rotation = rot; }
			if (!building)
			{
				foreach (GameObject g in made) { g.m_Template = false; s_Objects.Add(g); }
				Refresh(copy);
			}
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, List<GameObject> made)
		{
			GameObject dst = new GameObject(src.name);
			made.Add(dst);
			dst.m_ActiveSelf = src.m_ActiveSelf;
			dst.tag = src.tag;
			map[src] = dst;
			map[src.m_Transform] = dst.m_Transform;
			dst.m_Transform.localPosition = src.m_Transform.localPosition;
			dst.m_Transform.localRotation = src.m_Transform.localRotation;
			dst.m_Transform.localScale = src.m_Transform.localScale;
			foreach (Component c in src.m_Components)
				if (!(c is Transform) && !c.m_Destroyed)
				{
					Component n = CreateComponent(dst, c.GetType());
					if (c is Behaviour) ((Behaviour)n).m_Enabled = ((Behaviour)c).m_Enabled;
					map[c] = n;
				}
			foreach (Transform t in src.m_Transform.m_Children)
				if (!t.m_Destroyed) CopyTree(t.m_GameObject, map, made).m_Transform.SetParent(dst.m_Transform, false);
			return dst;
		}

		// ---- coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string method)
		{
			if (routine == null) return null;
			if (!mb.m_GameObject.m_Active)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { m_Owner = mb, m_Method = method };
			co.m_Stack.Add(routine);
			s_Coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> match)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
				if (co.m_Owner == (object)mb && !co.m_Done && match(co)) Finish(co);
		}

		static void Finish(Coroutine co)
		{
			co.m_Done = true;
			s_Coroutines.Remove(co);
		}

		static void Step(Coroutine co)
		{
			co.m_StepFrame = Time.frameCount;
			while (!co.m_Done)
			{
				IEnumerator top = co.m_Stack[co.m_Stack.Count - 1];
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { LogException(e); Finish(co); return; }
				if (co.m_Done) return;
				if (!more)
				{
					co.m_Stack.RemoveAt(co.m_Stack.Count - 1);
					if (co.m_Stack.Count > 0) continue;
					Finish(co);
					foreach (Coroutine w in s_Coroutines.ToArray())
						if (w.m_Wait == co && !w.m_Done) Step(w);
					return;
				}
				object y = top.Current;
				if (y is IEnumerator) { co.m_Stack.Add((IEnumerator)y); continue; }
				co.m_Wait = y;
				if (y is WaitForSeconds) co.m_WaitUntil = Time.s_Time + ((WaitForSeconds)y).m_Seconds;
				return;
			}
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.m_Done) continue;
				if (co.m_Owner.m_Destroyed) { Finish(co); continue; }
				object w = co.m_Wait;
				if (co.m_StepFrame == Time.frameCount) continue;
				if (w is WaitForSeconds && Time.s_Time < co.m_WaitUntil) continue;
				if (w is WWW && !((WWW)w).isDone) continue;
				if (w is Coroutine && !((Coroutine)w).m_Done) continue;
				Step(co);
			}
		}

		// ---- 2D triggers between box colliders
		static void Triggers()
		{
			List<BoxCollider2D> cols = new List<BoxCollider2D>();
			bool anyTrigger = false;
			s_Colliders.RemoveAll(c => c.m_Destroyed);
			foreach (BoxCollider2D c in s_Colliders)
				if (c.m_Enabled && c.m_GameObject.m_Active) { cols.Add(c); anyTrigger |= c.isTrigger; }
			if (!anyTrigger) { s_Touching.Clear(); return; }
			int n = cols.Count;
			float[] minX = new float[n], maxX = new float[n], minY = new float[n], maxY = new float[n];
			BoxCollider2D[] sorted = cols.ToArray();
			for (int i = 0; i < n; ++i)
			{
				Vector3 s, p;
				Quaternion r;
				// The rotation is read but never used, so each box stays axis-aligned, while
				// Unity's BoxCollider2D turns with its object.
				sorted[i].transform.World(out p, out r, out s);
				float w = Math.Abs(sorted[i].size.x * s.x) / 2, h = Math.Abs(sorted[i].size.y * s.y) / 2;
				p.x += sorted[i].offset.x * s.x;
				p.y += sorted[i].offset.y * s.y;
				minX[i] = p.x - w; maxX[i] = p.x + w; minY[i] = p.y - h; maxY[i] = p.y + h;
			}
			int[] order = new int[n];
			for (int i = 0; i < n; ++i) order[i] = i;
			Array.Sort((float[])minX.Clone(), order);
			HashSet<long> now = new HashSet<long>();
			List<BoxCollider2D[]> entered = new List<BoxCollider2D[]>();
			for (int oi = 0; oi < n; ++oi)
			{
				int i = order[oi];
				for (int oj = oi + 1; oj < n && minX[order[oj]] < maxX[i]; ++oj)
				{
					int j = order[oj];
					BoxCollider2D a = sorted[i], b = sorted[j];
					// Unlike Unity, no Rigidbody2D is needed: any overlapping pair counts when at
					// least one box is a trigger, except two colliders on the same object.
					if (!a.isTrigger && !b.isTrigger || a.m_GameObject == b.m_GameObject) continue;
					if (minY[i] >= maxY[j] || minY[j] >= maxY[i]) continue;
					if (a.m_Id > b.m_Id) { a = sorted[j]; b = sorted[i]; }
					long key = ((long)a.m_Id << 32) | (uint)b.m_Id;
					if (now.Add(key) && !s_Touching.Contains(key)) entered.Add(new BoxCollider2D[] { a, b });
				}
			}
			s_Touching = now;
			// Only OnTriggerEnter2D is sent, once when a pair first overlaps; Unity also sends
			// OnTriggerStay2D and OnTriggerExit2D, which never arrive here.
			foreach (BoxCollider2D[] p in entered) { SendTrigger(p[0], "OnTriggerEnter2D", p[1]); SendTrigger(p[1], "OnTriggerEnter2D", p[0]); }
		}

		static void SendTrigger(Collider2D self, string method, Collider2D other)
		{
			if (self.m_Destroyed || other.m_Destroyed || !self.m_GameObject.m_Active) return;
			foreach (Component c in self.m_GameObject.m_Components.ToArray())
				if (c is MonoBehaviour && ((MonoBehaviour)c).m_Awoken) Call((MonoBehaviour)c, method, other);
		}

		// ---- scenes
		static void LoadSceneFile(string file)
		{
			List<GameObject> roots = Prefab.Build(File.ReadAllText(file), Path.GetFileNameWithoutExtension(file), file, true);
			Refresh(roots.ToArray());
		}
	}
}
