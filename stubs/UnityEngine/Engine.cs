// Stand-in for the Unity player loop: the host-side driver that Unity itself would be. It keeps the
// live objects, sends the script messages by name, runs invokes and coroutines, loads scenes through
// builders the host registers, and prints what the game and the other stand-ins report.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		class InvokeEntry
		{
			public MonoBehaviour owner;
			public string method;
			public float due;
			public float rate;
		}

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator it;
			public float resumeAt;
			public int resumeFrame;
			public bool endOfFrame;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static List<Object> pendingDestroy = new List<Object>();
		static List<InvokeEntry> invokes = new List<InvokeEntry>();
		static List<Routine> routines = new List<Routine>();
		static List<GameObject> recording;
		static string pendingScene;
		static int suspend;
		static int frameCount;

		/// <summary>Every line printed so far: Debug.Log, print, opened addresses, the service stand-ins.</summary>
		public static readonly List<string> Printed = new List<string>();

		public static void Print(string line)
		{
			Console.WriteLine(line);
			Printed.Add(line);
		}

		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
		}

		internal static void LoadScene(string name)
		{
			if (!scenes.ContainsKey(name)) {
				throw new ArgumentException("Scene '" + name + "' is not registered");
			}
			pendingScene = name;
		}

		/// <summary>A template (prefab) root: it and whatever is parented under it stay out of the live world.</summary>
		public static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name);
			go.isPrefab = true;
			return go;
		}

		public static void Run(int frames)
		{
			for (int i = 0; i < frames; i++) {
				Frame();
			}
		}

		/// <summary>One frame of 1/60 s, in Unity's order.</summary>
		public static void Frame()
		{
			frameCount++;
			// Each call advances time by exactly fixedDeltaTime, and FixedUpdate runs once per
			// frame here. Unity measures real elapsed time and may run FixedUpdate zero or several
			// times in one frame.
			Time.deltaTime = Time.fixedDeltaTime;
			Time.time += Time.deltaTime;
			Input.BeginFrame();

			bool startedAny = true;
			while (startedAny) {
				startedAny = false;
				foreach (MonoBehaviour mb in Behaviours()) {
					if (mb.running && !mb.started) {
						mb.started = true;
						startedAny = true;
						Send(mb, "Start", null);
					}
				}
			}
			SendAll("FixedUpdate");
			Physics2D.Step();
			SendAll("Update");
			RunInvokes();
			RunRoutines(false);
			foreach (Component c in components.ToArray()) {
				if (c is Animator a && a.enabled && a.gameObject.activeInHierarchy) {
					a.normalizedTime += Time.deltaTime * a.speed;
				}
			}
			SendAll("LateUpdate");
			RunRoutines(true);
			ProcessDestroys();
			if (pendingScene != null) {
				string name = pendingScene;
				pendingScene = null;
				LoadNow(name);
			}
			Input.EndFrame();
		}

		/// <summary>Sends a message (OnApplicationPause, OnApplicationFocus, OnApplicationQuit) to every running behaviour.</summary>
		public static void Broadcast(string message, object arg = null)
		{
			foreach (MonoBehaviour mb in Behaviours()) {
				if (mb.running) {
					Send(mb, message, arg);
				}
			}
		}

		/// <summary>Destroys every object, forgets pending work and input, and sets time back to 0.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) {
				if (go.transform.parent == null) {
					Destroy(go);
				}
			}
			ProcessDestroys();
			invokes.Clear();
			routines.Clear();
			pendingScene = null;
			suspend = 0;
			recording = null;
			frameCount = 0;
			Time.time = 0f;
			Input.Clear();
			Physics2D.Clear();
			Printed.Clear();
		}

		public static Coroutine StartCoroutine(IEnumerator routine)
		{
			return StartCoroutine(routine, null);
		}

		internal static Coroutine StartCoroutine(IEnumerator it, MonoBehaviour owner)
		{
			Routine r = new Routine { owner = owner, it = it };
			if (Step(r)) {
				routines.Add(r);
			}
			return new Coroutine();
		}

		static bool Step(Routine r)
		{
			if (!r.it.MoveNext()) {
				return false;
			}
			// Any other yielded value, including the Coroutine that StartCoroutine returns,
			// resumes on the next frame here. In Unity, yielding a Coroutine waits until that
			// coroutine has finished.
			object y = r.it.Current;
			r.resumeAt = 0f;
			r.resumeFrame = frameCount + 1;
			if (y is WaitForSeconds w) {
				r.resumeAt = Time.time + w.seconds;
			} else if (y is WaitForEndOfFrame) {
				r.endOfFrame = true;
			}
			return true;
		}

		static void RunRoutines(bool endOfFrame)
		{
			foreach (Routine r in routines.ToArray()) {
				if (r.owner != null && (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy)) {
					routines.Remove(r);
					continue;
				}
				bool due = endOfFrame ? r.endOfFrame : !r.endOfFrame && frameCount >= r.resumeFrame && Time.time >= r.resumeAt;
				if (due) {
					r.endOfFrame = false;
					if (!Step(r)) {
						routines.Remove(r);
					}
				}
			}
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
		{
			invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.time + time, rate = rate });
		}

		internal static void CancelInvokes(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(e => e.owner == owner && (method == null || e.method == method));
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in invokes.ToArray()) {
				if (!invokes.Contains(e) || e.due > Time.time) {
					continue;
				}
				if (e.owner.destroyed) {
					invokes.Remove(e);
					continue;
				}
				if (e.rate > 0f) {
					e.due += e.rate;
				} else {
					invokes.Remove(e);
				}
				Send(e.owner, e.method, null);
			}
		}

		internal static void Register(GameObject go)
		{
			objects.Add(go);
			if (recording != null) {
				recording.Add(go);
			}
		}

		internal static void Attach(GameObject go, Component c)
		{
			c.owner = go;
			go.components.Add(c);
			components.Add(c);
			if (c is MonoBehaviour mb) {
				Activate(mb);
			}
		}

		internal static void Activate(GameObject go)
		{
			foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>()) {
				Activate(mb);
			}
		}

		internal static void Activate(MonoBehaviour mb)
		{
			if (suspend > 0 || mb.destroyed || !mb.gameObject.activeInHierarchy) {
				return;
			}
			if (!mb.awoken) {
				mb.awoken = true;
				Send(mb, "Awake", null);
			}
			if (mb.enabled && !mb.running && mb.gameObject.activeInHierarchy) {
				mb.running = true;
				Send(mb, "OnEnable", null);
			}
		}

		/// <summary>
		/// Stops the behaviours' coroutines and, as Unity does with an Animator switched off, sends
		/// each animator back to its default state.
		/// </summary>
		internal static void Deactivate(GameObject go)
		{
			foreach (Animator a in go.GetComponentsInChildren<Animator>()) {
				a.Play("", -1, 0f);
			}
			foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>()) {
				Deactivate(mb);
				routines.RemoveAll(r => r.owner == mb);
			}
		}

		internal static void Deactivate(MonoBehaviour mb)
		{
			if (mb.running) {
				mb.running = false;
				Send(mb, "OnDisable", null);
			}
		}

		internal static Object Instantiate(Object original)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			suspend++;
			GameObject copy = CopyTree(src, null, map);
			copy.name = src.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map) {
				if (pair.Key is Component c && !(c is Transform)) {
					CopyFields(c, (Component)pair.Value, map);
				}
			}
			suspend--;
			if (copy.activeInHierarchy) {
				Activate(copy);
			}
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name);
			go.tag = src.tag;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			if (parent != null) {
				go.transform.SetParent(parent, false);
			}
			go.SetActive(src.activeSelf);
			foreach (Component c in src.components) {
				if (c is Transform) {
					continue;
				}
				Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
				Attach(go, nc);
				map[c] = nc;
			}
			foreach (Transform child in src.transform.children) {
				CopyTree(child.gameObject, go.transform, map);
			}
			return go;
		}

		/// <summary>
		/// Engine components copy every field; the game's scripts copy what Unity serializes: public
		/// fields of plain, Object, array or List types. Object references into the
		/// copied tree are pointed at the copies.
		/// </summary>
		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			Assembly engine = typeof(Engine).Assembly;
			for (Type t = src.GetType(); t != typeof(Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
					if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly) {
						continue;
					}
					if (t.Assembly != engine && !(f.IsPublic && Serializable(f.FieldType))) {
						continue;
					}
					f.SetValue(dst, MapValue(f.GetValue(src), map));
				}
			}
		}

		static bool Serializable(Type t)
		{
			if (t.IsArray) {
				return Serializable(t.GetElementType());
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				return Serializable(t.GetGenericArguments()[0]);
			}
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| (t.IsValueType && t.Namespace == "UnityEngine");
		}

		static object MapValue(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) {
				return map.TryGetValue(o, out Object mapped) ? mapped : o;
			}
			if (value is Array a) {
				Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) {
					copy.SetValue(MapValue(a.GetValue(i), map), i);
				}
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType) {
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) {
					copy.Add(MapValue(item, map));
				}
				return copy;
			}
			return value;
		}

		internal static void Destroy(Object obj)
		{
			if (!ReferenceEquals(obj, null)) {
				pendingDestroy.Add(obj);
			}
		}

		static void ProcessDestroys()
		{
			while (pendingDestroy.Count > 0) {
				List<Object> list = pendingDestroy;
				pendingDestroy = new List<Object>();
				foreach (Object o in list) {
					if (o.destroyed) {
						continue;
					}
					if (o is GameObject go) {
						DestroyObject(go);
					} else if (o is Component c) {
						DestroyComponent(c);
					} else {
						o.destroyed = true;
					}
				}
			}
		}

		static void DestroyObject(GameObject go)
		{
			if (go.activeInHierarchy) {
				Deactivate(go);
			}
			List<GameObject> tree = new List<GameObject>();
			CollectTree(go, tree);
			foreach (GameObject g in tree) {
				foreach (Component c in g.components.ToArray()) {
					if (c is MonoBehaviour mb && mb.awoken) {
						Send(mb, "OnDestroy", null);
					}
				}
			}
			if (go.transform.parent != null) {
				go.transform.parent.children.Remove(go.transform);
				go.transform.parentTransform = null;
			}
			foreach (GameObject g in tree) {
				g.destroyed = true;
				foreach (Component c in g.components) {
					c.destroyed = true;
					components.Remove(c);
				}
				objects.Remove(g);
			}
		}

		static void CollectTree(GameObject go, List<GameObject> tree)
		{
			tree.Add(go);
			foreach (Transform child in go.transform.children) {
				CollectTree(child.gameObject, tree);
			}
		}

		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb) {
				Deactivate(mb);
				if (mb.awoken) {
					Send(mb, "OnDestroy", null);
				}
			}
			c.destroyed = true;
			c.gameObject.components.Remove(c);
			components.Remove(c);
		}

		static void LoadNow(string name)
		{
			foreach (GameObject go in objects.ToArray()) {
				if (!go.destroyed && go.transform.parent == null && !go.dontDestroyOnLoad) {
					DestroyObject(go);
				}
			}
			invokes.RemoveAll(e => e.owner.destroyed);
			routines.RemoveAll(r => r.owner != null && r.owner.destroyed);
			Physics2D.Clear();
			recording = new List<GameObject>();
			suspend++;
			try {
				scenes[name]();
			} finally {
				suspend--;
			}
			List<GameObject> built = recording;
			recording = null;
			Print("Loaded scene " + name);
			foreach (GameObject go in built) {
				foreach (Component c in go.components.ToArray()) {
					if (c is MonoBehaviour mb) {
						Activate(mb);
					}
				}
			}
			ProcessDestroys();
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			foreach (Component c in components.ToArray()) {
				if (c is MonoBehaviour mb) {
					yield return mb;
				}
			}
		}

		static void SendAll(string message)
		{
			foreach (MonoBehaviour mb in Behaviours()) {
				if (mb.running && mb.started && !mb.destroyed) {
					Send(mb, message, null);
				}
			}
		}

		/// <summary>
		/// Calls a message method by name, public or private, as Unity does. An exception in a script
		/// is printed and the frame goes on, as in Unity.
		/// </summary>
		internal static void Send(MonoBehaviour mb, string message, object arg)
		{
			MethodInfo m = FindMethod(mb.GetType(), message);
			if (m == null) {
				return;
			}
			try {
				m.Invoke(mb, m.GetParameters().Length == 0 ? null : new object[] { arg });
			} catch (TargetInvocationException e) {
				Print("Exception in " + mb.GetType().Name + "." + message + ": " + e.InnerException);
			}
		}

		static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found)) {
				return found;
			}
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
					if (m.Name == name && m.GetParameters().Length <= 1) {
						found = m;
						break;
					}
				}
			}
			methods[(type, name)] = found;
			return found;
		}
	}
}
