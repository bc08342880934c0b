// A plain stand-in for the Unity engine, the scripts' host, which is not rebuilt: only the members
// that the scripts call, and Engine, the engine's part that plays the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	/// <summary>The scene's objects and the frame step.</summary>
	public static class Engine {
		public static List<GameObject> objects = new List<GameObject>();
		internal static string pressed;

		/// <summary>
		/// Plays one frame: Start, Update, the coroutines, then the triggers of colliders that begin to
		/// overlap. The button is held down for this frame only.
		/// </summary>
		public static void Frame(float deltaTime, string button = null)
		{
			Time.deltaTime = deltaTime;
			pressed = button;
			var behaviours = objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
			foreach (var behaviour in behaviours.Where(b => !b.started))
			{
				behaviour.started = true;
				behaviour.Send("Start");
			}
			foreach (var behaviour in behaviours.Where(b => b.gameObject.activeSelf))
			{
				behaviour.Send("Update");
			}
			foreach (var behaviour in behaviours)
			{
				foreach (var routine in behaviour.routines.ToList())
				{
					// A WaitForSeconds holds the coroutine until its seconds have run down.
					if (routine.Current is WaitForSeconds wait && (wait.seconds -= deltaTime) > 0)
					{
						continue;
					}
					if (!routine.MoveNext())
					{
						behaviour.routines.Remove(routine);
					}
				}
			}
			var colliders = objects.SelectMany(o => o.components.OfType<Collider>()).ToList();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if (Vector3.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius)
					{
						a.touching.Remove(b);
					}
					else if (a.touching.Add(b))
					{
						Trigger(a, b);
						Trigger(b, a);
					}
				}
			}
			pressed = null;
		}

		// Sent by reflection, as the engine does.
		static void Trigger(Collider self, Collider other)
		{
			foreach (var behaviour in self.gameObject.components.OfType<MonoBehaviour>())
			{
				behaviour.Send("OnTriggerEnter", other);
			}
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static float Distance(Vector3 a, Vector3 b) => MathF.Sqrt(Dot(a - b, a - b));
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
		// A zero vector has no direction and stays zero.
		public Vector3 normalized => Dot(this, this) > 0 ? this * (1 / MathF.Sqrt(Dot(this, this))) : this;
		public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public class GameObject {
		public string name;
		public string tag;
		public bool activeSelf { get; private set; } = true;
		public Transform transform;
		internal List<Component> components = new List<Component>();

		// A new object joins the scene, as in the engine.
		public GameObject(string name = null)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.objects.Add(this);
		}

		public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.Find(o => o.tag == tag);
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public void SetActive(bool value) => activeSelf = value;

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}
	}

	public class Component {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public bool CompareTag(string tag) => gameObject.tag == tag;

		internal Component CopyTo(GameObject target)
		{
			var copy = (Component)MemberwiseClone();
			copy.gameObject = target;
			return copy;
		}
	}

	/// <summary>A world position and a rotation about z: the game plays in the x-y plane.</summary>
	public class Transform : Component {
		public Vector3 position;
		float angle;
		List<Transform> children = new List<Transform>();

		public Vector3 right => new Vector3(MathF.Cos(angle), MathF.Sin(angle), 0);
		public Vector3 up => new Vector3(-MathF.Sin(angle), MathF.Cos(angle), 0);
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public void SetParent(Transform parent) => parent.children.Add(this);
		public void Rotate(float xAngle, float yAngle, float zAngle) => Turn(position, zAngle * MathF.PI / 180);

		// Children turn about their parent's position, not their own.
		void Turn(Vector3 pivot, float radians)
		{
			Vector3 d = position - pivot;
			float cos = MathF.Cos(radians), sin = MathF.Sin(radians);
			position = pivot + new Vector3(d.x * cos - d.y * sin, d.x * sin + d.y * cos, d.z);
			angle += radians;
			foreach (var child in children)
			{
				child.Turn(pivot, radians);
			}
		}
	}

	public class MonoBehaviour : Component {
		internal bool started;
		internal List<IEnumerator> routines = new List<IEnumerator>();

		public void StartCoroutine(string methodName) => routines.Add((IEnumerator)Send(methodName));

		/// <summary>Copies the original's components onto a new child of the parent, at its position.</summary>
		public static GameObject Instantiate(GameObject original, Transform parent)
		{
			var copy = new GameObject();
			copy.transform.position = parent.position;
			copy.transform.SetParent(parent);
			copy.components.AddRange(original.components.Select(c => c.CopyTo(copy)));
			return copy;
		}

		// Calls a message method such as Update by name.
		internal object Send(string methodName, params object[] args)
		{
			return GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
		}
	}

	public class Collider : Component {
		public float radius;
		internal HashSet<Collider> touching = new HashSet<Collider>();
	}

	public class Animator : Component {
		Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public void SetBool(string name, bool value) => bools[name] = value;
		public bool GetBool(string name) => bools.GetValueOrDefault(name);
	}

	public class TextMesh : Component {
		public string text;
		public Color color;
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Time {
		public static float deltaTime;
	}

	public static class Input {
		public static bool GetButtonDown(string buttonName) => buttonName == Engine.pressed;
	}

	public static class PlayerPrefs {
		static Dictionary<string, string> strings = new Dictionary<string, string>();

		public static string GetString(string key, string defaultValue) => strings.GetValueOrDefault(key, defaultValue);
		public static void SetString(string key, string value) => strings[key] = value;
	}

	public static class Debug {
		public static void Log(object message) => Console.WriteLine(message);
	}
}

namespace UnityEngine.UI {
	public class Image : Component {
		public float fillAmount;
	}

	public class InputField : Component {
		public string text;
	}
}
