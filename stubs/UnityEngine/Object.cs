// Stand-in for the game engine: objects, game objects, components and the transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		internal int id = ++nextId;
		internal bool destroyed;
		string objectName;

		public virtual string name { get => objectName; set => objectName = value; }
		public int GetInstanceID() => id;

		internal Object copy()
		{
			var o = (Object)MemberwiseClone();
			o.id = ++nextId;
			return o;
		}

		public static void Destroy(Object obj, float t = 0) => Engine.destroy(obj, t);
		public static void DestroyObject(Object obj, float t = 0) => Engine.destroy(obj, t);
		public static T Instantiate<T>(T original) where T : Object => (T)Engine.instantiate(original, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Engine.instantiate(original, position, rotation);

		static bool dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static bool operator ==(Object a, Object b) => dead(a) ? dead(b) : !dead(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !dead(o);
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => id;
		public override string ToString() => name;
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool asset;
		public string tag { get; set; } = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; internal set; }

		public GameObject(string name = "New Game Object", params Type[] types)
		{
			this.name = name;
			Type t = types.FirstOrDefault(x => typeof(Transform).IsAssignableFrom(x)) ?? typeof(Transform);
			transform = (Transform)Activator.CreateInstance(t);
			transform.gameObject = this;
			components.Add(transform);
			Engine.objects.Add(this);
			foreach (Type x in types)
				if (x != t) AddComponent(x);
		}

		internal bool isAsset => transform.root.gameObject.asset;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (activeSelf == value) return;
			bool before = activeInHierarchy;
			activeSelf = value;
			if (before != activeInHierarchy) Engine.activated(this, value);
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public Component GetComponent(Type t) => components.FirstOrDefault(t.IsInstanceOfType);
		public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type t)
		{
			var c = (Component)Activator.CreateInstance(t);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour b && !Engine.building && !isAsset && activeInHierarchy) Engine.awake(b);
			return c;
		}

		public void SendMessage(string methodName, object value = null)
		{
			foreach (var b in components.OfType<MonoBehaviour>().ToArray())
				Engine.send(b, methodName, value);
		}

		public static GameObject Find(string name) => Engine.scene().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		public static GameObject FindGameObjectWithTag(string tag) => Engine.scene().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public Component GetComponent(Type t) => gameObject.GetComponent(t);
		public Component GetComponent(string type) => gameObject.GetComponent(type);
		public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);

		// Called by the player loop every frame while the object is active.
		internal virtual void step() { }
		// Called on a fresh copy made by Instantiate.
		internal virtual void cloned() { }
	}

	public class Behaviour : Component
	{
		bool on = true;
		internal bool awoken, started;

		public bool enabled
		{
			get => on;
			set
			{
				if (on == value) return;
				on = value;
				if (this is MonoBehaviour b && awoken && gameObject.activeInHierarchy) Engine.send(b, value ? "OnEnable" : "OnDisable");
			}
		}

		internal override void cloned() { awoken = started = false; }
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time) => Engine.invoke(this, methodName, time, -1);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.invoke(this, methodName, time, repeatRate);
		public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.owner == this);
		public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == this && i.name == methodName);
		public bool IsInvoking(string methodName) => Engine.invokes.Exists(i => i.owner == this && i.name == methodName);
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.start(this, routine, null);
		public Coroutine StartCoroutine(string methodName, object value = null) => Engine.start(this, (IEnumerator)Engine.call(this, methodName, value), methodName);
		public void StopCoroutine(string methodName) => Engine.stop(r => r.owner == this && r.name == methodName);
		public void StopAllCoroutines() => Engine.stop(r => r.owner == this);
		public static void print(object message) => Debug.Log(message);
	}

	public class Transform : Component
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get => parentTransform; set => SetParent(value); }
		public Transform root => parentTransform == null ? this : parentTransform.root;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		/// <summary>
		/// Only direct children are searched and n must match a whole name, unlike Unity's
		/// Transform.Find, which also takes a path split on '/'.
		/// </summary>
		public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);

		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			parentTransform?.children.Remove(this);
			parentTransform = p;
			p?.children.Add(this);
			// Only position and rotation are kept here; localScale stays as it was, while Unity
			// also keeps the world scale.
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
			}
		}

		public void SetAsLastSibling()
		{
			// A root transform keeps its place here, while Unity also reorders root objects.
			if (parentTransform == null) return;
			parentTransform.children.Remove(this);
			parentTransform.children.Add(this);
		}

		public Vector3 position
		{
			// Parent scale is ignored here, while Unity scales localPosition by the parent's
			// scale.
			get => parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition;
			set => localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
		}

		public Quaternion rotation
		{
			get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
			set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
		}

		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
		public void LookAt(Transform target) => LookAt(target.position);
		public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);
		public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
		public void Translate(Vector3 translation) => position += rotation * translation;

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
		public Vector2 sizeDelta;
	}

	public class HideInInspector : Attribute { }
}
