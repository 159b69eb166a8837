// Stand-in for UnityEngine, the Unity engine's API. Unity is a host these machines lack and no registry serves,
// so this is a plain stand-in with only the members that Gunpowder, its specs and the test scene's scripts call,
// and Host, the part of the Unity player that the example drives: registered scenes and the frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public struct Color {
		public float r, g, b, a;

		public static Color red { get { return new Color { r = 1, a = 1 }; } }
		public static Color green { get { return new Color { g = 1, a = 1 }; } }
		public static Color blue { get { return new Color { b = 1, a = 1 }; } }
		public static Color yellow { get { return new Color { r = 1, g = 1, a = 1 }; } }
	}

	public class Object {
		public string name;

		public static void DontDestroyOnLoad (Object target) {
			Host.kept.Add(target);
		}
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();

		public GameObject (string name) {
			this.name = name;
			transform = (Transform)AddComponent(typeof(Transform));
			Host.objects.Add(this);
		}

		public Transform transform { get; private set; }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public static GameObject Find (string name) {
			return Host.objects.Find(found => found.name == name);
		}

		public Component AddComponent (Type type) {
			var component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T> () where T : Component {
			return components.OfType<T>().FirstOrDefault();
		}

		// Calls the method of that name on each script of this object that has one.
		public void SendMessage (string methodName, object value = null) {
			foreach (var script in components.OfType<MonoBehaviour>().ToList()) Host.call(script, methodName, value);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T> () where T : Component {
			return gameObject.GetComponent<T>();
		}
	}

	public class MonoBehaviour : Component {
		public bool enabled = true;
		internal bool started;
	}

	public class Transform : Component {
		public Vector3 position { get; set; }
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material material = new Material();
	}

	public class Material {
		public Color color;
	}

	public class Rigidbody : Component {
		internal float speed;
		internal readonly List<GameObject> touched = new List<GameObject>();
	}

	public class Collision {
		public GameObject gameObject;
	}

	public static class Time {
		public static float time { get; internal set; }
		/// <summary>
		/// Fixed at 0.02 in this stub, unlike Unity, where it is the length of the last frame.
		/// </summary>
		public static float deltaTime { get { return 0.02f; } }
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine(message);
		}
	}

	public static class Application {
		// Removes every object that DontDestroyOnLoad did not keep, then builds the scene as the host registered it.
		public static void LoadLevel (string name) {
			Host.objects.RemoveAll(found => !Host.kept.Contains(found));
			Host.scenes[name]();
		}
	}

	// Not Unity's API: the host's side of the stand-in, which the example drives in place of the Unity player.
	public static class Host {
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly HashSet<Object> kept = new HashSet<Object>();

		// One frame: Start once and Update on every enabled script, then gravity on the falling bodies
		// (each object one unit in size), then the clock moves on.
		public static void Frame () {
			foreach (var found in objects.ToList()) {
				foreach (var script in found.components.OfType<MonoBehaviour>().ToList()) {
					if (!objects.Contains(found)) break;
					// Start runs here even on a disabled script, unlike Unity, which calls Start
					// only once the script is enabled.
					if (!script.started) {
						script.started = true;
						call(script, "Start", null);
					}
					if (script.enabled) call(script, "Update", null);
				}
			}
			foreach (var body in objects.SelectMany(found => found.components.OfType<Rigidbody>()).ToList()) {
				body.speed += 9.81f * Time.deltaTime;
				var position = body.transform.position;
				position.y -= body.speed * Time.deltaTime;
				body.transform.position = position;
				foreach (var other in objects.ToList()) {
					var at = other.transform.position;
					if (other == body.gameObject || body.touched.Contains(other) || Math.Abs(at.x - position.x) > 1 || Math.Abs(at.y - position.y) > 1 || Math.Abs(at.z - position.z) > 1) continue;
					body.touched.Add(other);
					body.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = other });
					other.SendMessage("OnCollisionEnter", new Collision { gameObject = body.gameObject });
				}
			}
			Time.time += Time.deltaTime;
		}

		// Unity finds a script's messages by name: they are public methods that override nothing.
		internal static void call (MonoBehaviour script, string methodName, object value) {
			// GetMethod finds only public methods here, unlike Unity, which also calls private
			// Start, Update and message methods.
			var method = script.GetType().GetMethod(methodName);
			if (method != null) method.Invoke(script, method.GetParameters().Length == 0 ? null : new[] { value });
		}
	}
}
