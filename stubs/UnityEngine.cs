// A plain stand-in for the Unity engine, which can't run here: it renders nothing and holds only
// what WaveMesh, the example and the tests call.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class RangeAttribute : System.Attribute {
		public RangeAttribute(float min, float max) {}
	}

	// Record structs, so == and != compare values as the engine's do.
	public record struct Vector2(float x, float y);
	public record struct Vector3(float x, float y, float z);
	public record struct Color(float r, float g, float b, float a);
	public record struct Bounds(Vector3 size);

	public record struct Quaternion(float x, float y, float z, float w) {
		public static Quaternion identity => new(0, 0, 0, 1);

		public static Quaternion AngleAxis(float angle, Vector3 axis) {
			var length = System.MathF.Sqrt(axis.x*axis.x + axis.y*axis.y + axis.z*axis.z);
			var half = angle * Mathf.PI / 360;
			var s = Mathf.Sin(half) / length;
			return new(axis.x*s, axis.y*s, axis.z*s, System.MathF.Cos(half));
		}

		// v + 2w(q×v) + 2q×(q×v), the rotation of v by this unit quaternion.
		public static Vector3 operator *(Quaternion q, Vector3 v) {
			float tx = 2*(q.y*v.z - q.z*v.y), ty = 2*(q.z*v.x - q.x*v.z), tz = 2*(q.x*v.y - q.y*v.x);
			return new(v.x + q.w*tx + q.y*tz - q.z*ty, v.y + q.w*ty + q.z*tx - q.x*tz, v.z + q.w*tz + q.x*ty - q.y*tx);
		}
	}

	public static class Mathf {
		public const float PI = System.MathF.PI;
		public static float Sin(float f) => System.MathF.Sin(f);
		public static float Max(float a, float b) => System.MathF.Max(a, b);
	}

	public static class Time {
		// Set by the host's part before each FixedUpdate.
		public static float time;
	}

	public class Object {
		bool destroyed;

		public static void Destroy(Object obj) => obj.destroyed = true;

		public static implicit operator bool(Object obj) => obj is not null && !obj.destroyed;
	}

	public class GameObject : Object {
		public string name;
		public Transform transform;
		readonly List<Component> components = new();

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
		}

		public T AddComponent<T>() where T : Component, new() {
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component {}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new(1, 1, 1);
		readonly List<Transform> children = new();

		public Transform parent { set => value.children.Add(this); }
		public Transform GetChild(int index) => children[index];
		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material material = new();
		// What the renderer draws, unscaled.
		public Vector3 size;
		public Bounds bounds => new(new(size.x*transform.localScale.x, size.y*transform.localScale.y, size.z*transform.localScale.z));
	}

	public class SpriteRenderer : Renderer {
		public Color color = new(1, 1, 1, 1);
	}

	public class MeshRenderer : Renderer {}

	public class MeshFilter : Component {
		public Mesh mesh;
	}

	public class Mesh : Object {
		public Vector3[] vertices;
		public Vector2[] uv;
		public int[] triangles;
		// Nothing is drawn here, so there are no render bounds to refresh.
		public void RecalculateBounds() {}
	}

	public class Material : Object {
		public Color color;
	}
}
