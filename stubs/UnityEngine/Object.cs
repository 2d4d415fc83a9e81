// Engine stand-in: a plain replacement of Unity's object model (Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform), with only what the game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		public virtual string name { get; set; }
		internal bool destroyed;

		// A destroyed object compares equal to null, as the scripts expect.
		public static bool operator ==(Object a, Object b) {
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// Destroy takes effect at once here, so the object compares equal to null straight away.
		/// Unity waits until the end of the frame.
		/// </summary>
		public static void Destroy(Object obj) {
			if (obj is GameObject go) {
				go.Kill();
			} else {
				obj.destroyed = true;
			}
		}

		// The object itself, or the object a component sits on.
		static GameObject OwnerOf(Object obj) {
			return obj as GameObject ?? ((Component)obj).gameObject;
		}

		public static void DontDestroyOnLoad(Object obj) {
			OwnerOf(obj).keep = true;
		}

		public static T[] FindObjectsOfType<T>() where T : Object {
			return Engine.All<T>().ToArray();
		}

		public static T Instantiate<T>(T original) where T : Object {
			return (T)Instantiate((Object)original);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			var copy = Instantiate(original);
			var transform = OwnerOf(copy).transform;
			transform.position = position;
			transform.rotation = rotation;
			return copy;
		}

		// Copies the GameObject with a member-wise copy of each component; of a component, returns
		// the copy's component of that type.
		public static Object Instantiate(Object original) {
			var source = OwnerOf(original);
			var go = new GameObject(source.name) { layer = source.layer, tag = source.tag };
			go.transform.position = source.transform.position;
			go.transform.rotation = source.transform.rotation;
			go.transform.localScale = source.transform.localScale;
			foreach (var c in source.components.Where(c => !(c is Transform) && !c.destroyed)) {
				var copy = (Component)c.MemberwiseClone();
				copy.gameObject = go;
				copy.awoken = copy.started = false;
				go.components.Add(copy);
			}
			go.Wake();
			return original is GameObject ? go : go.components.First(c => c.GetType() == original.GetType());
		}
	}

	public sealed class GameObject : Object {
		public int layer;
		public string tag = "Untagged";
		internal bool activeSelf = true, inScene, keep;
		internal readonly List<Component> components = new List<Component>();
		public Transform transform { get; }

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool inScene) {
			this.name = name;
			this.inScene = inScene;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			if (inScene) {
				Engine.objects.Add(this);
			}
		}

		internal bool Live {
			get { return !destroyed && activeSelf && inScene && (transform.parent is null || transform.parent.gameObject.Live); }
		}

		public void SetActive(bool value) {
			activeSelf = value;
			Wake();
		}

		// Awake runs at once on components that have not had it, unless a level is being built.
		internal void Wake() {
			if (Engine.building) {
				return;
			}
			foreach (var c in components.ToList()) {
				if (!c.awoken && c.Live) {
					c.awoken = true;
					Engine.Send(c, "Awake");
				}
			}
		}

		internal void Kill() {
			destroyed = true;
			components.ForEach(c => c.destroyed = true);
			transform.children.ForEach(child => child.gameObject.Kill());
		}

		public T AddComponent<T>() where T : Component, new() {
			return (T)AddComponent(typeof(T));
		}

		internal Component AddComponent(Type type) {
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			Wake();
			return c;
		}

		// As in Unity, an object destroyed this frame still hands out its components until the
		// frame ends; a component destroyed on its own is skipped while its object lives.
		public T GetComponent<T>() {
			foreach (var c in components) {
				if ((!c.destroyed || destroyed) && c is T found) {
					return found;
				}
			}
			return default(T);
		}

		public T GetComponentInChildren<T>() {
			var found = GetComponent<T>();
			foreach (var child in transform.children) {
				if (found != null) {
					break;
				}
				found = child.gameObject.GetComponentInChildren<T>();
			}
			return found;
		}

		public GameObject gameObject { get { return this; } }

		public static GameObject FindGameObjectWithTag(string tag) {
			return Engine.objects.FirstOrDefault(o => o.Live && o.tag == tag);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		internal bool awoken, started;

		internal bool Live { get { return !destroyed && gameObject.Live; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }

		public T GetComponentInParent<T>() {
			var found = GetComponent<T>();
			return found != null || transform.parent is null ? found : transform.parent.GetComponentInParent<T>();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour { }

	// Position and rotation are world values composed through the parent; children follow it.
	public sealed class Transform : Component {
		Vector3 localPosition;
		Quaternion localRotation = Quaternion.identity;
		Transform parentTransform;
		public Vector3 localScale = Vector3.one;
		internal readonly List<Transform> children = new List<Transform>();

		public Transform parent {
			get { return parentTransform; }
			set {
				var worldPosition = position;
				var worldRotation = rotation;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		public Vector3 position {
			// World position here is scaled only by the immediate parent's localScale. Unity's
			// world position also applies the scale of every ancestor.
			get { return parent is null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.localScale, localPosition); }
			set { localPosition = parent is null ? value : Vector3.Scale(Quaternion.Inverse(parent.rotation) * (value - parent.position), parent.localScale.Inverse()); }
		}

		public Quaternion rotation {
			get { return parent is null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent is null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
	}
}
