// Engine stand-in: the host side that Unity's player would be. It holds the scene, runs one frame
// at a time with Unity's message order and loads levels; the only surface beyond Unity's API.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {
	public static class Engine {
		/// <summary>Level builders; the index is the level number.</summary>
		public static readonly List<Action> Levels = new List<Action>();
		/// <summary>Keys held this frame, set by the host.</summary>
		public static readonly HashSet<KeyCode> Keys = new HashSet<KeyCode>();
		/// <summary>Set by Application.Quit().</summary>
		public static bool QuitRequested;
		/// <summary>What GUI.DrawTexture drew this frame: rectangle and colour.</summary>
		public static readonly List<(Rect, Color)> Drawn = new List<(Rect, Color)>();

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), previous = new HashSet<KeyCode>();
		internal static bool building;
		internal static int pendingLevel = -1;
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		internal static IEnumerable<T> All<T>() {
			return objects.Where(o => o.Live).SelectMany(o => o.components).Where(c => !c.destroyed).OfType<T>();
		}

		public static void Frame() {
			previous = held;
			held = new HashSet<KeyCode>(Keys);

			foreach (var b in All<MonoBehaviour>().ToList()) {
				if (b.Live && b.enabled && !b.started) {
					b.started = true;
					Send(b, "Start");
				}
			}
			Broadcast("FixedUpdate");
			Physics.Step();
			Broadcast("Update");
			Broadcast("LateUpdate");

			foreach (var particles in All<ParticleSystem>().ToList()) {
				particles.Advance();
			}
			foreach (var camera in All<Camera>().ToList()) {
				Send(camera.gameObject, "OnPreRender");
				Send(camera.gameObject, "OnPostRender");
			}
			Drawn.Clear();
			GUI.color = Color.white;
			Broadcast("OnGUI");

			objects.RemoveAll(o => o.destroyed);
			objects.ForEach(o => o.components.RemoveAll(c => c.destroyed));
			if (pendingLevel >= 0) {
				Load();
			}
		}

		// Every object not kept by DontDestroyOnLoad goes; the builder runs, then Awake on the new
		// components in creation order.
		static void Load() {
			var index = pendingLevel;
			pendingLevel = -1;
			objects.Where(o => !o.keep).ToList().ForEach(o => o.Kill());
			objects.RemoveAll(o => o.destroyed);
			Application.loadedLevel = index;
			building = true;
			try {
				Levels[index]();
			} finally {
				building = false;
			}
			objects.ToList().ForEach(o => o.Wake());
		}

		static void Broadcast(string message) {
			foreach (var b in All<MonoBehaviour>().ToList()) {
				Send(b, message);
			}
		}

		internal static void Send(GameObject target, string message, object argument = null) {
			foreach (var c in target.components.ToList()) {
				Send(c, message, argument);
			}
		}

		// Messages are found by name on the most derived type that declares them, private or public.
		internal static void Send(Component target, string message, object argument = null) {
			if (!(target is MonoBehaviour b) || !b.Live || !b.enabled) {
				return;
			}
			var type = target.GetType();
			if (!messages.TryGetValue((type, message), out var method)) {
				for (var t = type; method == null && t != null; t = t.BaseType) {
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == message);
				}
				messages[(type, message)] = method;
			}
			try {
				method?.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { argument });
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}
	}
}
