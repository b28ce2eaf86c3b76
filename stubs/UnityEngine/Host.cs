// Stand-in of the Unity engine (not the engine): the host side, the one place where tests and the example do the
// engine's part. They build a level's objects, hold prefabs, step frames, set input, read the recorded GUI draws
// and the log, report contacts and register the level loader. Levels themselves are not written.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {

public static class Host {
	internal class Routine { public MonoBehaviour owner; public IEnumerator body; public float waitUntil; public Coroutine waitFor, handle; public int frame; }

	internal static List<GameObject> allObjects = new List<GameObject>();
	internal static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
	internal static List<Routine> coroutines = new List<Routine>();
	internal static int? pendingLevel;
	internal static string typedText;
	internal static Vector2 focusPoint;
	static bool building;
	static int frame;
	static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

	/// <summary>What the last frame's OnGUI drew, in order.</summary>
	public static List<GuiDraw> draws = new List<GuiDraw>();
	/// <summary>Debug.Log ("log ..."), OpenURL ("open ..."), Quit ("quit"), LoadLevel ("load N") and script errors ("error ...").</summary>
	public static List<string> log = new List<string>();
	public static Action<string> onRecord;
	/// <summary>Builds the objects of level N when a script loads it; levels are not written, so the host supplies this.</summary>
	public static Action<int> levelLoader;
	/// <summary>When true (the default) an exception in a script stops the host; when false it is logged, as the engine does.</summary>
	public static bool rethrow = true;

	internal static void Record(string line) { log.Add(line); if (onRecord != null) onRecord(line); }

	/// <summary>A fresh engine: no objects, time 0, a 960 x 640 screen, PlayerPrefs read again from their file.</summary>
	public static void Reset() {
		allObjects.Clear(); destroyQueue.Clear(); coroutines.Clear(); draws.Clear(); log.Clear();
		pendingLevel = null; levelLoader = null; onRecord = null; typedText = null; rethrow = true; frame = 0;
		Time.time = 0; Time.deltaTime = 0; Application.loadedLevel = 0;
		Screen.width = 960; Screen.height = 640;
		Input.mousePosition = Vector3.zero; Input.touches = new Touch[0]; Input.multiTouchEnabled = false;
		Array.Clear(Input.held, 0, 3); Array.Clear(Input.down, 0, 3); Array.Clear(Input.up, 0, 3); Input.keysDown.Clear();
		GUI.skin = null; GUI.color = Color.white; GUI.contentColor = Color.white; GUI.enabled = true; GUI.angle = 0;
		GUI.groupOffset = Vector2.zero; GUI.groups.Clear();
		Physics.gravity = new Vector3(0, -9.81f, 0);
		Random.source = new System.Random(1);
		PlayerPrefs.Load();
	}

	/// <summary>An object held outside the level, as a prefab or asset: not found, not updated, not awoken.</summary>
	public static GameObject Prefab(string name) {
		var go = new GameObject(name);
		go.inLevel = false;
		return go;
	}

	/// <summary>Creates a level's objects as the engine loads a scene: fields are set first, then every Awake runs.</summary>
	public static void Build(Action createObjects) {
		building = true;
		try { createObjects(); } finally { building = false; }
		foreach (GameObject go in SceneObjects().ToList()) AwakeObject(go);
	}

	/// <summary>Loads level N now, as Application.LoadLevel does at the end of a frame.</summary>
	public static void LoadLevel(int level) {
		foreach (GameObject go in SceneObjects().Where(g => !g.transform.root.gameObject.keepOnLoad).ToList()) DestroyNow(go);
		Application.loadedLevel = level;
		Record("load " + level);
		if (levelLoader != null) Build(() => levelLoader(level));
	}

	/// <summary>Runs one frame: Start, FixedUpdate, bodies moved, Update, coroutines, LateUpdate, OnGUI, then destroys and level loads.</summary>
	public static void Step(float deltaTime = 0.05f) {
		frame++;
		Time.deltaTime = deltaTime;
		Time.time += deltaTime;
		StartNew();
		foreach (MonoBehaviour b in Live()) Call(b, "FixedUpdate");
		foreach (Rigidbody body in Object.FindSceneObjectsOfType(typeof(Rigidbody)).Cast<Rigidbody>()) {
			if (body.isKinematic || !body.gameObject.active) continue;
			body.velocity = (body.velocity + Physics.gravity * deltaTime) * Mathf.Max(0, 1 - body.drag * deltaTime);
			body.transform.position += body.velocity * deltaTime;
		}
		foreach (MonoBehaviour b in Live()) Call(b, "Update");
		foreach (Routine r in coroutines.ToList()) {
			if (r.owner.destroyed || !coroutines.Contains(r)) { coroutines.Remove(r); continue; }
			if (r.frame == frame || !r.owner.gameObject.active || (r.waitFor != null && !r.waitFor.done) || Time.time + 1e-4f < r.waitUntil) continue;
			Advance(r);
		}
		foreach (MonoBehaviour b in Live()) Call(b, "LateUpdate");
		draws.Clear();
		GUI.angle = 0;
		foreach (MonoBehaviour b in Live()) Call(b, "OnGUI");
		foreach (var d in destroyQueue.Where(d => d.Value <= Time.time + 1e-4f).ToList()) { destroyQueue.Remove(d); DestroyNow(d.Key); }
		Array.Clear(Input.down, 0, 3); Array.Clear(Input.up, 0, 3); Input.keysDown.Clear(); Input.touches = new Touch[0];
		typedText = null;
		if (pendingLevel != null) { int level = pendingLevel.Value; pendingLevel = null; StartNew(); LoadLevel(level); }
	}

	// Start for behaviours not yet started; also run before a level load ends the frame, as the engine starts
	// objects made during the frame (one kept by DontDestroyOnLoad in its Start survives the load).
	static void StartNew() {
		foreach (MonoBehaviour b in Live()) {
			if (b.started) continue;
			b.started = true;
			object r = Call(b, "Start");
			if (r is IEnumerator) StartCoroutine(b, (IEnumerator)r);
		}
	}

	/// <summary>Runs frames until the given seconds of game time have passed.</summary>
	public static void Wait(float seconds, float deltaTime = 0.05f) {
		float end = Time.time + seconds - 1e-4f;
		while (Time.time < end) Step(deltaTime);
	}

	// Input for one frame; points are GUI points: x from the left, y from the top, as drawn.
	internal static Vector2 MouseGuiPoint { get { return new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y); } }
	static void MoveMouse(float x, float y) { Input.mousePosition = new Vector3(x, Screen.height - y, 0); }
	public static void MouseDown(float x, float y) { MoveMouse(x, y); focusPoint = new Vector2(x, y); Input.held[0] = Input.down[0] = true; Step(); }
	public static void MouseDrag(float x, float y) { MoveMouse(x, y); Step(); }
	public static void MouseUp(float x, float y) { MoveMouse(x, y); Input.held[0] = false; Input.up[0] = true; Step(); }
	public static void Click(float x, float y) { MouseDown(x, y); MouseUp(x, y); }
	/// <summary>Clicks the middle of the last frame's draw whose text or texture name is given.</summary>
	public static void Click(string drawn) {
		GuiDraw d = Drawn(drawn);
		if (d == null) throw new InvalidOperationException("nothing drawn as " + drawn + "; drawn: " + string.Join(", ", draws));
		Click(d.rect.x + d.rect.width / 2, d.rect.y + d.rect.height / 2);
	}
	public static void Key(KeyCode key) { Input.keysDown.Add(key); Step(); }
	/// <summary>Types text into the text field at the last mouse-down point.</summary>
	public static void Type(string text) { typedText = text; Step(); }
	public static Touch Touch(int fingerId, float x, float y, TouchPhase phase) {
		return new Touch { fingerId = fingerId, position = new Vector2(x, Screen.height - y), phase = phase };
	}
	public static void Touches(params Touch[] touches) { Input.touches = touches; Step(); }

	public static GuiDraw Drawn(string text) { return draws.FirstOrDefault(d => d.text == text); }
	public static List<string> DrawnTexts() { return draws.Select(d => d.text).ToList(); }

	/// <summary>Reports a contact as the physics engine would: OnCollisionEnter on both sides.</summary>
	public static void Collide(Collider a, Collider b) {
		Deliver(a, "OnCollisionEnter", new Collision { gameObject = b.gameObject, contacts = new[] { new ContactPoint { point = a.transform.position, thisCollider = a, otherCollider = b } } });
		Deliver(b, "OnCollisionEnter", new Collision { gameObject = a.gameObject, contacts = new[] { new ContactPoint { point = b.transform.position, thisCollider = b, otherCollider = a } } });
	}
	/// <summary>Reports that other is inside trigger: OnTriggerEnter (or OnTriggerStay) on both sides.</summary>
	public static void Trigger(Collider trigger, Collider other, bool stay = false) {
		Deliver(trigger, stay ? "OnTriggerStay" : "OnTriggerEnter", other);
		Deliver(other, stay ? "OnTriggerStay" : "OnTriggerEnter", trigger);
	}
	static void Deliver(Collider c, string message, object arg) {
		if (c.destroyed) return;
		c.gameObject.SendMessage(message, arg);
		Rigidbody body = c.attachedRigidbody;
		if (body != null && body.gameObject != c.gameObject) body.gameObject.SendMessage(message, arg);
	}

	// Engine internals.
	internal static IEnumerable<GameObject> SceneObjects() { return allObjects.Where(g => g.InLevel); }

	static List<MonoBehaviour> Live() {
		return SceneObjects().Where(g => g.active).SelectMany(g => g.components.OfType<MonoBehaviour>())
			.Where(b => b.awoken && b.enabled && !b.destroyed).ToList();
	}
	static object Call(MonoBehaviour b, string method) {
		if (b.destroyed || !b.enabled || !b.gameObject.active) return null;
		MethodInfo m = FindMethod(b.GetType(), method);
		return m == null ? null : Invoke(b, m, null);
	}

	internal static void AwakeObject(GameObject go) {
		if (building || !go.InLevel || !go.active) return;
		foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList()) {
			if (b.awoken) continue;
			b.awoken = true;
			Call(b, "Awake");
		}
	}

	internal static MethodInfo FindMethod(Type type, string name) {
		string key = type.FullName + ":" + name;
		MethodInfo m;
		if (methods.TryGetValue(key, out m)) return m;
		for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
				.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
		return methods[key] = m;
	}

	internal static object Invoke(object target, MethodInfo m, object[] args) {
		try { return m.Invoke(target, args); }
		catch (TargetInvocationException e) {
			Record("error " + m.DeclaringType.Name + "." + m.Name + ": " + e.InnerException);
			if (rethrow) ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			return null;
		}
	}

	internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body) {
		var r = new Routine { owner = owner, body = body, handle = new Coroutine(), frame = frame };
		coroutines.Add(r);
		Advance(r);
		return r.handle;
	}
	static void Advance(Routine r) {
		bool more;
		try { more = r.body.MoveNext(); }
		catch (Exception e) {
			Record("error coroutine of " + r.owner.GetType().Name + ": " + e);
			if (rethrow) throw;
			more = false;
		}
		r.waitFor = null; r.waitUntil = 0; r.frame = frame;
		if (!more) { r.handle.done = true; coroutines.Remove(r); return; }
		if (r.body.Current is WaitForSeconds) r.waitUntil = Time.time + ((WaitForSeconds)r.body.Current).seconds;
		else if (r.body.Current is Coroutine) r.waitFor = (Coroutine)r.body.Current;
	}

	internal static void DestroyNow(Object o) {
		if ((object)o == null || o.destroyed) return;
		var go = o as GameObject;
		if (go == null) {
			o.destroyed = true;
			if (o is Component) ((Component)o).owner.components.Remove((Component)o);
			return;
		}
		foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
		foreach (Component c in go.components) c.destroyed = true;
		go.destroyed = true;
		if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
		allObjects.Remove(go);
	}

	// Instantiate: clones the hierarchy with its components; public fields (all fields of engine parts) are copied,
	// and references into the cloned hierarchy are pointed at the clones. Cloning a component returns its clone.
	internal static Object Clone(Object original, Vector3? position, Quaternion? rotation) {
		GameObject source = original as GameObject ?? ((Component)original).gameObject;
		var map = new Dictionary<Object, Object>();
		GameObject copy = CloneTree(source, map);
		foreach (var pair in map.ToList()) if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
		copy.name = source.name + "(Clone)";
		if (position != null) { copy.transform.position = position.Value; copy.transform.rotation = rotation.Value; }
		WakeTree(copy);
		return map[original];
	}
	static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map) {
		var copy = new GameObject(source.name) { tag = source.tag };
		copy.active = false;
		map[source] = copy;
		map[source.transform] = copy.transform;
		copy.transform.localPosition = source.transform.localPosition;
		copy.transform.localRotation = source.transform.localRotation;
		copy.transform.localScale = source.transform.localScale;
		foreach (Component c in source.components) {
			if (c is Transform || c.destroyed) continue;
			var clone = (Component)Activator.CreateInstance(c.GetType(), true);
			clone.owner = copy;
			copy.components.Add(clone);
			map[c] = clone;
		}
		foreach (Transform child in source.transform.children) {
			GameObject childCopy = CloneTree(child.gameObject, map);
			childCopy.transform.parent = copy.transform;
			childCopy.transform.localPosition = child.localPosition;
			childCopy.transform.localRotation = child.localRotation;
		}
		copy.SetActiveQuietly(source.active);
		return copy;
	}
	static void WakeTree(GameObject go) {
		AwakeObject(go);
		foreach (Transform child in go.transform.children.ToList()) WakeTree(child.gameObject);
	}
	static void CopyFields(Object from, Object to, Dictionary<Object, Object> map) {
		for (Type t = from.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType) {
			bool engine = t.Assembly == typeof(Host).Assembly;
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				if (!engine && !f.IsPublic) continue;
				f.SetValue(to, Remap(f.GetValue(from), map));
			}
		}
	}
	static object Remap(object value, Dictionary<Object, Object> map) {
		Object mapped;
		if (value is Object && map.TryGetValue((Object)value, out mapped)) return mapped;
		if (value is Array) {
			var a = (Array)((Array)value).Clone();
			for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
			return a;
		}
		if (value is IList && value.GetType().IsGenericType) {
			var list = (IList)Activator.CreateInstance(value.GetType());
			foreach (object item in (IList)value) list.Add(Remap(item, map));
			return list;
		}
		return value;
	}
}
}
