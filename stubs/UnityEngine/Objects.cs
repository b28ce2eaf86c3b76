// Stand-in of the Unity engine (not the engine): objects, components, the hierarchy and cloning,
// written from what the game's scripts call. The host side is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

public class Object {
	internal bool destroyed;
	string objectName = "";
	public virtual string name { get { return objectName; } set { objectName = value; } }

	public static bool operator ==(Object a, Object b) {
		bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
		return an || bn ? an && bn : ReferenceEquals(a, b);
	}
	public static bool operator !=(Object a, Object b) { return !(a == b); }
	public static implicit operator bool(Object o) { return o != null; }
	public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && destroyed; }
	public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
	public override string ToString() { return name; }

	public static Object Instantiate(Object original) { return Host.Clone(original, null, null); }
	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Host.Clone(original, position, rotation); }
	public static void Destroy(Object obj) { Destroy(obj, 0); }
	public static void Destroy(Object obj, float t) { if ((object)obj != null) Host.destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
	public static void DontDestroyOnLoad(Object obj) {
		GameObject go = obj as GameObject ?? (obj is Component ? ((Component)obj).gameObject : null);
		if (go != null) go.transform.root.gameObject.keepOnLoad = true;
	}
	public static Object[] FindSceneObjectsOfType(Type type) {
		var found = new List<Object>();
		foreach (GameObject go in Host.SceneObjects()) {
			if (type.IsInstanceOfType(go)) found.Add(go);
			foreach (Component c in go.components) if (type.IsInstanceOfType(c)) found.Add(c);
		}
		var typed = (Object[])Array.CreateInstance(type, found.Count);  // typed as asked, as the engine returns it
		found.CopyTo(typed);
		return typed;
	}
}

public class Component : Object {
	internal GameObject owner;
	public GameObject gameObject { get { return owner; } }
	public Transform transform { get { return owner.transform; } }
	public override string name { get { return owner.name; } set { owner.name = value; } }
	public string tag { get { return owner.tag; } set { owner.tag = value; } }
	public Rigidbody rigidbody { get { return owner.rigidbody; } }
	public Collider collider { get { return owner.collider; } }
	public AudioSource audio { get { return owner.GetComponent<AudioSource>(); } }
	public Renderer renderer { get { return owner.renderer; } }
	public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }
	public Component GetComponent(string type) { return owner.GetComponent(type); }
	public void SendMessage(string method, object value) { owner.SendMessage(method, value); }
}

public class Behaviour : Component {
	public bool enabled = true;
}

public class YieldInstruction { }
public class Coroutine : YieldInstruction { internal bool done; }
public class WaitForSeconds : YieldInstruction {
	internal float seconds;
	public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public class MonoBehaviour : Behaviour {
	internal bool awoken, started;
	public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
	public void StopAllCoroutines() { Host.coroutines.RemoveAll(r => r.owner == this); }
}

public class GameObject : Object {
	internal readonly List<Component> components = new List<Component>();
	internal bool inLevel = true, keepOnLoad;
	bool isActive = true;
	/// <summary>
	/// Any string is accepted as a tag in this stub; Unity throws for a tag it does not define, and
	/// its FindGameObjectsWithTag throws too, where this stub returns an empty array.
	/// </summary>
	public string tag = "Untagged";
	public Transform transform { get; private set; }

	public GameObject() : this("New Game Object") { }
	public GameObject(string name) {
		this.name = name;
		transform = new Transform();
		transform.owner = this;
		components.Add(transform);
		Host.allObjects.Add(this);
	}

	public bool active {
		get { return isActive; }
		set { isActive = value; if (value) Host.AwakeObject(this); }
	}
	internal void SetActiveQuietly(bool value) { isActive = value; }
	internal bool InLevel { get { return !destroyed && transform.root.gameObject.inLevel; } }

	public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
	public Collider collider { get { return GetComponent<Collider>(); } }
	public Renderer renderer { get { return GetComponent<Renderer>(); } }
	public Animation animation { get { return GetComponent<Animation>(); } }
	public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
	public AudioSource audio { get { return GetComponent<AudioSource>(); } }

	public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(c => !c.destroyed); }
	public Component GetComponent(string type) { return components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type); }
	public T[] GetComponents<T>() where T : Component { return components.OfType<T>().Where(c => !c.destroyed).ToArray(); }
	/// <summary>
	/// Inactive children are searched too; Unity's GetComponentsInChildren skips inactive objects
	/// unless asked to include them.
	/// </summary>
	public T[] GetComponentsInChildren<T>() where T : Component {
		var found = new List<T>(GetComponents<T>());
		foreach (Transform child in transform.children) found.AddRange(child.gameObject.GetComponentsInChildren<T>());
		return found.ToArray();
	}
	public T AddComponent<T>() where T : Component, new() {
		T c = new T();
		c.owner = this;
		components.Add(c);
		Host.AwakeObject(this);
		return c;
	}

	/// <summary>
	/// A message that no component receives is dropped without a word; Unity by default logs an
	/// error when nothing receives it.
	/// </summary>
	public void SendMessage(string method, object value) {
		foreach (Component c in components.ToArray()) {
			if (c.destroyed) continue;
			MethodInfo m = Host.FindMethod(c.GetType(), method);
			if (m != null) Host.Invoke(c, m, m.GetParameters().Length == 0 ? null : new object[] { value });
		}
	}

	public static GameObject Find(string name) {
		// Only the whole name is matched; Unity also reads a name with slashes as a path down the
		// hierarchy.
		return Host.SceneObjects().FirstOrDefault(g => g.active && g.name == name);
	}
	public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
	public static GameObject[] FindGameObjectsWithTag(string tag) {
		return Host.SceneObjects().Where(g => g.active && g.tag == tag).ToArray();
	}
}

public class Transform : Component {
	Transform parentTransform;
	internal readonly List<Transform> children = new List<Transform>();
	public Vector3 localPosition;
	public Quaternion localRotation = Quaternion.identity;
	public Vector3 localScale = Vector3.one;

	public Transform parent {
		get { return parentTransform; }
		set {
			Vector3 p = position; Quaternion r = rotation;
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = value;
			if (value != null) value.children.Add(this);
			position = p; rotation = r;
		}
	}
	public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
	public Vector3 position {
		// Parent scale is not applied: the world position is the parent's position plus the
		// rotated local offset, where Unity also scales that offset by the parents' scale.
		get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
		set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
	}
	public Quaternion rotation {
		get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
		set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
	}
	public Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }

	public Transform Find(string path) {
		Transform t = this;
		foreach (string part in path.Split('/')) {
			t = t.children.FirstOrDefault(c => !c.destroyed && c.name == part);
			if (t == null) return null;
		}
		return t;
	}
	public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
	public void RotateAround(Vector3 point, Vector3 axis, float angle) {
		Quaternion q = Quaternion.AngleAxis(angle, axis);
		position = point + q * (position - point);
		rotation = q * rotation;
	}
}
}
