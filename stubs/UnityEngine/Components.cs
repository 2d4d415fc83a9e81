// Engine stand-in: the plain components and services of Unity that the scripts call (rendering,
// sound, text, particles, camera, GUI, time, input, levels, resources). Nothing is drawn or played:
// each keeps the values it is given for the host to show.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public class Texture : Object { }

	public class Material : Object {
		public Color color = Color.white;
		public Vector2 mainTextureScale = new Vector2(1, 1);
	}

	public class Renderer : Component {
		public bool enabled = true;
		public bool receiveShadows;
		public Rendering.ShadowCastingMode shadowCastingMode;
		Material current;

		public Material material {
			get { return current is null ? current = new Material() : current; }
			set { current = value; }
		}
	}

	public class Light : Behaviour {
		public Color color = Color.white;
	}

	public class Animator : Behaviour {
		readonly Dictionary<string, float> values = new Dictionary<string, float>();

		public void SetFloat(string name, float value) { values[name] = value; }
		public void SetTrigger(string name) { values[name] = 1; }
	}

	public class AudioClip : Object { }

	// There is no sound device: volumes are kept, clips play nothing.
	public class AudioSource : Behaviour {
		public float volume = 1;

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
	}

	public class TextMesh : Component {
		public string text = "";
	}

	// Emits emissionRate particles a second while enabled (a non-looping system only during its
	// duration); each particle lives one second.
	public class ParticleSystem : Component {
		public bool enableEmission = true, loop = true;
		public float emissionRate = 10, duration = 5;
		float time;
		float[] emitted;
		int frame;

		public int particleCount { get { return emitted == null ? 0 : (int)emitted.Sum(); } }

		internal void Advance() {
			emitted = emitted ?? new float[(int)(1 / Time.deltaTime)];
			emitted[frame++ % emitted.Length] = enableEmission && (loop || time < duration) ? emissionRate * Time.deltaTime : 0;
			time += Time.deltaTime;
		}
	}

	public class Camera : Behaviour {
		public float orthographicSize = 5;

		public static Camera main { get { return Engine.All<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera"); } }

		// Orthographic: the view's half height is orthographicSize; y counts up from the bottom.
		public Vector3 WorldToScreenPoint(Vector3 position) {
			var view = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float halfWidth = orthographicSize * Screen.width / Screen.height;
			return new Vector3((view.x / halfWidth + 1) / 2 * Screen.width, (view.y / orthographicSize + 1) / 2 * Screen.height, view.z);
		}
	}

	public static class Screen {
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public static class GUI {
		public static Color color = Color.white;

		public static void DrawTexture(Rect position, Texture image) {
			Engine.Drawn.Add((position, color));
		}
	}

	// Editor only, never called in a running game.
	public static class Gizmos {
		public static Color color;

		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}

	public static class Time {
		public static float deltaTime { get { return 0.02f; } }
		public static float fixedDeltaTime { get { return 0.02f; } }
	}

	public enum KeyCode { None, Return, Escape, Comma, Period, Slash, A, B, C, D, S, V, W, X, Z, UpArrow, DownArrow, RightArrow, LeftArrow }

	public static class Input {
		public static bool GetKey(KeyCode key) { return Engine.held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return Engine.held.Contains(key) && !Engine.previous.Contains(key); }
	}

	public static class Application {
		public static int loadedLevel { get; internal set; }

		public static void LoadLevel(int index) { Engine.pendingLevel = index; }
		public static void Quit() { Engine.QuitRequested = true; }
	}

	// Reads Resources/<path>.mat (a new Material) or .prefab beside the program. A prefab holds one
	// line a part: "GameObject tag=Water layer=11" for the object, then "TypeName field=value ..."
	// for each component, with numbers, bools or x,y,z vectors as values.
	public static class Resources {
		public static Object Load(string path) {
			var file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (File.Exists(file + ".mat")) {
				return new Material { name = Path.GetFileName(path) };
			}
			if (!File.Exists(file + ".prefab")) {
				return null;
			}
			GameObject prefab = null;
			foreach (var line in File.ReadAllLines(file + ".prefab")) {
				var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 0) {
					continue;
				}
				object part = words[0] == "GameObject" ? prefab = new GameObject(Path.GetFileName(path), false) : prefab.AddComponent(FindType(words[0]));
				foreach (var setting in words.Skip(1).Select(w => w.Split('='))) {
					var field = part.GetType().GetField(setting[0]);
					field.SetValue(part, Parse(field.FieldType, setting[1]));
				}
			}
			return prefab;
		}

		static Type FindType(string name) {
			return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name) ?? a.GetType("UnityEngine." + name)).First(t => t != null);
		}

		static object Parse(Type type, string text) {
			if (type == typeof(Vector3)) {
				var v = text.Split(',').Select(n => float.Parse(n, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
				return new Vector3(v[0], v[1], v[2]);
			}
			return Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		public RequireComponent(Type type) { }
	}
}

namespace UnityEngine.Rendering {
	public enum ShadowCastingMode { Off, On }
}

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text = "";
	}
}

namespace UnityEngine.EventSystems {
	public interface ISubmitHandler {
		void OnSubmit(BaseEventData eventData);
	}

	public class BaseEventData { }

	// Also the input module: Return submits the selected object; Down and Up select the next or
	// previous object that has a submit handler, in creation order.
	public class EventSystem : MonoBehaviour {
		public static EventSystem current;
		public GameObject firstSelectedGameObject;
		public GameObject currentSelectedGameObject { get; private set; }

		public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }

		void Awake() { current = this; }

		void Update() {
			var selected = currentSelectedGameObject;
			if (selected != null && Input.GetKeyDown(KeyCode.Return)) {
				foreach (var handler in selected.components.OfType<ISubmitHandler>().ToList()) {
					handler.OnSubmit(new BaseEventData());
				}
			}
			int step = Input.GetKeyDown(KeyCode.DownArrow) ? 1 : Input.GetKeyDown(KeyCode.UpArrow) ? -1 : 0;
			var choices = Engine.objects.Where(o => o.Live && o.GetComponent<ISubmitHandler>() != null).ToList();
			int next = choices.IndexOf(selected) + step;
			if (step != 0 && choices.Contains(selected) && next >= 0 && next < choices.Count) {
				currentSelectedGameObject = choices[next];
			}
		}
	}
}
