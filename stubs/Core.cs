// Plain stand-in for Unity, written from the calls of the game's scripts: objects, components,
// transforms, and the frame loop that the host runs with Engine.Frame().
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		internal bool destroyed;
		public string name { get; set; }

		/// <summary>
		/// Destruction happens at once here: the object leaves the scene list and is flagged before
		/// this returns, while Unity waits until the end of the current frame.
		/// </summary>
		public static void Destroy(Object obj) {
			if (obj is GameObject g) {
				Engine.Remove(g);
			} else if (obj is Component c) {
				c.gameObject.components.Remove(c);
			}
			obj.destroyed = true;
		}

		public static void DontDestroyOnLoad(Object target) {
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			var copies = new Dictionary<Object, Object>();
			GameObject copy = Engine.Copy((GameObject)original, null, copies);
			foreach (var pair in copies) {
				if (pair.Key is Component && !(pair.Key is Transform)) {
					Engine.CopyFields(pair.Key, pair.Value, copies);
				}
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		public static T[] FindObjectsOfType<T>() where T : Object {
			return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; private set; }

		public GameObject(string name, params Type[] types) {
			this.name = name;
			transform = (Transform)AddComponent(types.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
			foreach (Type type in types.Where(t => t != typeof(RectTransform))) {
				AddComponent(type);
			}
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public Rigidbody rigidbody {
			get { return GetComponent<Rigidbody>(); }
		}

		/// <summary>
		/// Only the flag changes here; Unity also calls OnEnable or OnDisable on the object's
		/// scripts.
		/// </summary>
		public void SetActive(bool value) {
			activeSelf = value;
		}

		public T GetComponent<T>() where T : class {
			return components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type) {
			var component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		/// <summary>
		/// A name that no script has is skipped quietly here, while Unity by default logs an error
		/// when a message finds no receiver.
		/// </summary>
		public void SendMessage(string methodName, object value) {
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray()) {
				Engine.Call(behaviour, methodName, value);
			}
		}

		public static GameObject Find(string name) {
			return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
	}

	public class Component : Object {
		internal bool awoken;
		internal bool started;
		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public Rigidbody rigidbody {
			get { return gameObject.rigidbody; }
		}

		public T GetComponent<T>() where T : class {
			return gameObject.GetComponent<T>();
		}
	}

	public class MonoBehaviour : Component {
	}

	public class Transform : Component {
		private Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
			set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
		}

		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public void Rotate(Vector3 eulerAngles) {
			localRotation = localRotation * Quaternion.Euler(eulerAngles);
		}
	}

	public class RectTransform : Transform {
	}

	/// <summary>
	/// The host's side of the stand-in: one scene kept in static state, prefab assets kept out of it,
	/// and one call that runs a frame of 0.02 s.
	/// </summary>
	public static class Engine {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Empties the scene and resets what the host feeds in.</summary>
		public static void Clear() {
			foreach (GameObject g in objects.ToArray()) {
				Object.Destroy(g);
			}
			Input.Clear();
			Physics.contacts.Clear();
			Application.quitCalled = false;
			AudioListener.volume = 1f;
			Screen.width = 1280;
			Screen.height = 720;
		}

		/// <summary>Turns an object and its children into an asset: no messages, no physics, only a source for Instantiate.</summary>
		public static void MakePrefab(GameObject g) {
			objects.Remove(g);
			foreach (Transform child in g.transform.children) {
				MakePrefab(child.gameObject);
			}
		}

		/// <summary>
		/// Awake and Start both wait for the next call here, while Unity calls Awake as soon as a
		/// component is added or instantiated on an active object; FixedUpdate runs exactly once
		/// per frame, and OnEnable, LateUpdate and the like are never sent.
		/// </summary>
		public static void Frame() {
			for (bool again = true; again; ) {
				List<MonoBehaviour> waking = Behaviours(b => !b.awoken);
				waking.ForEach(b => b.awoken = true);
				Send(waking, "Awake");
				List<MonoBehaviour> starting = Behaviours(b => !b.started);
				starting.ForEach(b => b.started = true);
				Send(starting, "Start");
				again = waking.Count + starting.Count > 0;
			}
			Send(Behaviours(b => b.started), "FixedUpdate");
			Physics.Step(Object.FindObjectsOfType<Component>().ToList());
			Send(Behaviours(b => b.started), "Update");
			Input.EndFrame();
		}

		static List<MonoBehaviour> Behaviours(Func<MonoBehaviour, bool> which) {
			return Object.FindObjectsOfType<MonoBehaviour>().Where(which).ToList();
		}

		static void Send(List<MonoBehaviour> behaviours, string methodName) {
			foreach (MonoBehaviour b in behaviours) {
				if (!b.destroyed && b.gameObject.activeInHierarchy) {
					Call(b, methodName, null);
				}
			}
		}

		/// <summary>Calls a message by name, public or private, with the value where the method takes one.</summary>
		internal static void Call(MonoBehaviour target, string methodName, object value) {
			Type type = target.GetType();
			if (!methods.TryGetValue((type, methodName), out MethodInfo method)) {
				method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length <= 1);
				methods[(type, methodName)] = method;
			}
			if (method != null) {
				object[] args = method.GetParameters().Length == 1 ? new[] { value } : null;
				method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
		}

		internal static void Remove(GameObject g) {
			objects.Remove(g);
			g.destroyed = true;
			g.components.ForEach(c => c.destroyed = true);
			foreach (Transform child in g.transform.children.ToArray()) {
				Remove(child.gameObject);
			}
		}

		internal static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> copies) {
			var copy = new GameObject(parent == null ? original.name + "(Clone)" : original.name);
			copy.tag = original.tag;
			copy.SetActive(original.activeSelf);
			copies[original] = copy;
			copies[original.transform] = copy.transform;
			copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			foreach (Component c in original.components.Where(c => !(c is Transform))) {
				copies[c] = copy.AddComponent(c.GetType());
			}
			foreach (Transform child in original.transform.children) {
				Copy(child.gameObject, copy.transform, copies);
			}
			return copy;
		}

		/// <summary>Copies a component's own fields; references into the copied hierarchy point at the copies.</summary>
		internal static void CopyFields(Object from, Object to, Dictionary<Object, Object> copies) {
			for (Type type = from.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType) {
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					field.SetValue(to, Mapped(field.GetValue(from), copies));
				}
			}
		}

		static object Mapped(object value, Dictionary<Object, Object> copies) {
			if (value is Object o && copies.TryGetValue(o, out Object copy)) {
				return copy;
			}
			if (value is Array array) {
				var arrayCopy = (Array)array.Clone();
				for (int i = 0; i < array.Length; i++) {
					arrayCopy.SetValue(Mapped(array.GetValue(i), copies), i);
				}
				return arrayCopy;
			}
			return value;
		}
	}
}
