// Stand-in of the Unity engine (not the engine): bodies that keep their values and move by velocity and gravity,
// collider boxes for ray casts, contacts that the host reports, and a plain perspective camera;
// written from what the game's scripts call. Nothing here solves physics.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

public static class Physics {
	public static Vector3 gravity = new Vector3(0, -9.81f, 0);
	internal const float fixedDeltaTime = 0.02f;

	// The nearest of RaycastAll's hits.
	public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) {
		hitInfo = new RaycastHit();
		foreach (RaycastHit hit in RaycastAll(ray, distance))
			if (hitInfo.collider == null || hit.distance < hitInfo.distance) hitInfo = hit;
		return hitInfo.collider != null;
	}

	// Tests enabled colliders as axis-aligned boxes (size scaled by the transform) and returns every hit;
	// a box that holds the ray's origin is not hit.
	public static RaycastHit[] RaycastAll(Ray ray, float distance) {
		List<RaycastHit> hits = new List<RaycastHit>();
		foreach (Collider c in Object.FindSceneObjectsOfType(typeof(Collider)).Cast<Collider>()) {
			if (!c.enabled || !c.gameObject.active) continue;
			Vector3 half = Vector3.Scale(c.size, c.transform.lossyScale) * 0.5f, centre = c.transform.position;
			float tmin = 0, tmax = float.MaxValue;
			bool miss = false;
			for (int i = 0; i < 3 && !miss; i++) {
				float o = i == 0 ? ray.origin.x : i == 1 ? ray.origin.y : ray.origin.z;
				float d = i == 0 ? ray.direction.x : i == 1 ? ray.direction.y : ray.direction.z;
				float lo = (i == 0 ? centre.x - half.x : i == 1 ? centre.y - half.y : centre.z - half.z);
				float hi = (i == 0 ? centre.x + half.x : i == 1 ? centre.y + half.y : centre.z + half.z);
				if (Mathf.Abs(d) < 1e-7f) { miss = o < lo || o > hi; continue; }
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				tmin = Mathf.Max(tmin, Mathf.Min(t1, t2));
				tmax = Mathf.Min(tmax, Mathf.Max(t1, t2));
				miss = tmin > tmax;
			}
			if (miss || tmin <= 0 || tmin > distance) continue;
			hits.Add(new RaycastHit { collider = c, distance = tmin, point = ray.GetPoint(tmin) });
		}
		return hits.ToArray();
	}
}

public class Rigidbody : Component {
	public Vector3 velocity, angularVelocity;
	public float drag, mass = 1;
	public bool isKinematic;
	public void AddForce(Vector3 force) { velocity += force * (Physics.fixedDeltaTime / mass); }
	public void AddTorque(Vector3 torque) { angularVelocity += torque * (Physics.fixedDeltaTime / mass); }
	/// <summary>
	/// The position is ignored and only the velocity changes; Unity also adds the torque that an
	/// off-centre force gives.
	/// </summary>
	public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForce(force); }
}

public class Collider : Component {
	public bool enabled = true, isTrigger;
	public Vector3 size = Vector3.one;   // set by the host: the box in the transform's space
	/// <summary>
	/// Rotation is ignored here; Unity's bounds enclose the rotated box along the world axes.
	/// </summary>
	public Bounds bounds { get { return new Bounds { center = transform.position, size = Vector3.Scale(size, transform.lossyScale) }; } }
	public Rigidbody attachedRigidbody {
		get { for (Transform t = transform; t != null; t = t.parent) { if (t.rigidbody != null) return t.rigidbody; } return null; }
	}
	public Vector3 ClosestPointOnBounds(Vector3 point) {
		Vector3 half = Vector3.Scale(size, transform.lossyScale) * 0.5f, c = transform.position;
		return new Vector3(Mathf.Clamp(point.x, c.x - half.x, c.x + half.x), Mathf.Clamp(point.y, c.y - half.y, c.y + half.y),
			Mathf.Clamp(point.z, c.z - half.z, c.z + half.z));
	}
}

public struct Bounds {
	public Vector3 center, size;
	public Vector3 extents { get { return size * 0.5f; } }
}

public class FixedJoint : Component { }

public struct ContactPoint {
	public Vector3 point;
	public Collider thisCollider, otherCollider;
}

public class Collision {
	public GameObject gameObject;
	public ContactPoint[] contacts;
}

public class Camera : Behaviour {
	public float fieldOfView = 60;

	public static Camera main {
		// The camera is found by the object name Main Camera; Unity's Camera.main looks for an
		// enabled camera tagged MainCamera instead.
		get { GameObject go = GameObject.Find("Main Camera"); return go == null ? null : go.GetComponent<Camera>(); }
	}
	float Focal { get { return Screen.height * 0.5f / Mathf.Sin(fieldOfView * 0.5f * Mathf.Deg2Rad) * Mathf.Cos(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

	public Vector3 WorldToScreenPoint(Vector3 p) {
		Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
		return new Vector3(Screen.width * 0.5f + l.x / l.z * Focal, Screen.height * 0.5f + l.y / l.z * Focal, l.z);
	}
	public Vector3 ScreenToWorldPoint(Vector3 s) {
		Vector3 l = new Vector3((s.x - Screen.width * 0.5f) / Focal * s.z, (s.y - Screen.height * 0.5f) / Focal * s.z, s.z);
		return transform.position + transform.rotation * l;
	}
	public Ray ScreenPointToRay(Vector3 s) {
		return new Ray(transform.position, ScreenToWorldPoint(new Vector3(s.x, s.y, 1)) - transform.position);
	}
}
}
