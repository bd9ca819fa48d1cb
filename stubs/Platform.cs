// Plain stand-in for Unity's player on Android, written from the calls of the game's scripts: time,
// input and screen that the host sets, camera, application, sound that prints, and the Java bridge
// mapped onto .NET types.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Time {
		public static float deltaTime {
			get { return 0.02f; }
		}
	}

	public enum KeyCode { Menu, Escape, Home, UpArrow, DownArrow, LeftArrow, RightArrow }

	/// <summary>The host holds keys and the mouse button; a press reads as down in its first frame only.</summary>
	public static class Input {
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static int mouseFrames = -1;
		public static Vector3 mousePosition { get; set; }

		public static void SetKey(KeyCode key, bool held) {
			if (held) {
				keys.Add(key);
			} else {
				keys.Remove(key);
			}
		}

		public static void SetMouseButton(bool held) {
			mouseFrames = held ? Math.Max(mouseFrames, 0) : -1;
		}

		public static bool GetKey(KeyCode key) {
			return keys.Contains(key);
		}

		public static bool GetMouseButton(int button) {
			return button == 0 && mouseFrames >= 0;
		}

		public static bool GetMouseButtonDown(int button) {
			return button == 0 && mouseFrames == 0;
		}

		internal static void EndFrame() {
			if (mouseFrames >= 0) {
				mouseFrames++;
			}
		}

		internal static void Clear() {
			keys.Clear();
			mouseFrames = -1;
		}
	}

	public static class Screen {
		public static int width = 1280;
		public static int height = 720;
	}

	public class Camera : Component {
		static Camera found;
		public float fieldOfView = 60f;

		public static Camera main {
			get {
				if (found == null || found.destroyed) {
					found = Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera");
				}
				return found;
			}
		}
	}

	public enum RuntimePlatform { Android }

	public enum SystemLanguage { English, Japanese }

	public static class Application {
		/// <summary>Set by Quit; the host ends its loop on it.</summary>
		public static bool quitCalled;

		public static bool isEditor {
			get { return false; }
		}

		public static RuntimePlatform platform {
			get { return RuntimePlatform.Android; }
		}

		public static SystemLanguage systemLanguage {
			get { return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ja" ? SystemLanguage.Japanese : SystemLanguage.English; }
		}

		public static void OpenURL(string url) {
			Console.WriteLine("OpenURL " + url);
		}

		public static void Quit() {
			Console.WriteLine("Quit");
			quitCalled = true;
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}
	}

	public class AudioClip : Object {
	}

	public class Sprite : Object {
	}

	public static class AudioListener {
		public static float volume = 1f;
	}

	public class AudioSource : Component {
		public AudioClip clip;

		public void PlayOneShot(AudioClip clip) {
			if (AudioListener.volume > 0f) {
				Console.WriteLine("sound " + clip.name);
			}
		}
	}

	public class Canvas : Component {
		public float scaleFactor = 1f;
	}

	public static class AndroidJNI {
		public static int AttachCurrentThread() {
			return 0;
		}
	}

	/// <summary>Wraps a .NET object; a list answers size and get.</summary>
	public class AndroidJavaObject {
		readonly object target;
		readonly Type type;

		internal AndroidJavaObject(object target, Type type) {
			this.target = target;
			this.type = type;
		}

		public T Call<T>(string methodName, params object[] args) {
			object result;
			if (target is IList list && (methodName == "size" || methodName == "get")) {
				result = methodName == "size" ? list.Count : list[(int)args[0]];
			} else {
				result = type.GetMethod(methodName).Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(result, result.GetType()) : (T)result;
		}
	}

	/// <summary>Stands for the Java class by the .NET type of that full name among the loaded assemblies.</summary>
	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className)
			: base(null, AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).First(t => t != null)) {
		}

		public void CallStatic(string methodName, params object[] args) {
			Call<object>(methodName, args);
		}

		public T CallStatic<T>(string methodName, params object[] args) {
			return Call<T>(methodName, args);
		}
	}
}
