// Stand-in for the Unity engine, which can't run here: only the members that src/ calls, doing
// their work in plain C#, plus the least that player/ needs to lay out scenes and run frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;

		public static Object Instantiate(Object original) {
			return new GameObject(original.name + "(Clone)");
		}
	}

	public class GameObject : Object {
		// The loaded scene's objects, in the order they were made.
		public static List<GameObject> scene = new List<GameObject>();
		public List<Component> components = new List<Component>();
		public Transform transform = new Transform();
		bool active = true;

		public GameObject(string name, params Component[] added) {
			this.name = name;
			scene.Add(this);
			foreach (Component component in added) {
				component.gameObject = this;
				components.Add(component);
				(component as MonoBehaviour)?.Call("Awake");
			}
		}

		public bool activeInHierarchy { get { return active; } }

		public void SetActive(bool value) {
			active = value;
		}

		public T GetComponent<T>() where T : Component {
			return components.OfType<T>().FirstOrDefault();
		}

		public static GameObject Find(string name) {
			return scene.Find(g => g.active && g.name == name);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		bool started;
		float clock;
		List<(string method, float due)> invokes = new List<(string method, float due)>();

		public void Invoke(string methodName, float time) {
			invokes.Add((methodName, clock + time));
		}

		public static void print(object message) {
			Console.WriteLine(message);
		}

		internal void Call(string methodName) {
			GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
		}

		// One frame of this script: Start before its first Update, then the invokes that are due.
		internal void Tick() {
			if (!started) {
				started = true;
				Call("Start");
			}
			Call("Update");
			clock += Time.deltaTime;
			foreach (var invoke in invokes.Where(i => i.due <= clock).ToList()) {
				invokes.Remove(invoke);
				Call(invoke.method);
			}
		}
	}

	public class AudioSource : Behaviour {
		public void Play() {
			Console.WriteLine("sound: " + gameObject.name);
		}
	}

	public class Transform {
		public Vector3 eulerAngles;

		public void Rotate(Vector3 eulers) {
			eulerAngles = new Vector3(eulerAngles.x + eulers.x, eulerAngles.y + eulers.y, eulerAngles.z + eulers.z);
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public static class Time {
		public static float timeScale = 1;
		// Set by the player each frame: the frame's step times timeScale.
		public static float deltaTime;
	}

	public enum KeyCode { Escape }

	public static class Input {
		// Set by the player for one frame.
		public static KeyCode? pressed;

		public static bool GetKeyDown(KeyCode key) {
			return pressed == key;
		}
	}

	public static class Application {
		// The build's scene list, set by the player, and the scene to load at the end of the frame.
		public static string[] levels;
		public static string next;
		public static int loadedLevel;
		public static bool quit;

		public static void LoadLevel(string name) {
			next = name;
		}

		public static void LoadLevel(int index) {
			next = levels[index];
		}

		public static void OpenURL(string url) {
			Console.WriteLine("open: " + url);
		}

		public static void Quit() {
			Console.WriteLine("quit");
			quit = true;
		}
	}

	public static class PlayerPrefs {
		// Saved as "key=value" lines, so the state lasts from one run to the next.
		public static string path = "PlayerPrefs.txt";

		static Dictionary<string, int> Read() {
			if (!File.Exists(path))
				return new Dictionary<string, int>();
			return File.ReadLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]));
		}

		public static int GetInt(string key, int defaultValue = 0) {
			return Read().TryGetValue(key, out int value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value) {
			Dictionary<string, int> prefs = Read();
			prefs[key] = value;
			File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Resources {
		// The art is not here: a blank placeholder, outside the scene, under the asked name.
		public static Object Load(string path, Type systemTypeInstance) {
			GameObject placeholder = new GameObject(path);
			GameObject.scene.Remove(placeholder);
			return placeholder;
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text = "";
	}

	public class Image : Behaviour {
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		public static void LoadScene(string sceneName) {
			Application.LoadLevel(sceneName);
		}
	}
}
