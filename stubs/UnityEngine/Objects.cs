// Stand-in for Unity's engine for this project: objects, components, transforms and behaviours.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		internal readonly int id = ++lastId;
		internal bool destroyed;
		string objectName = "";

		public virtual string name { get => objectName; set => objectName = value; }

		// A destroyed object equals null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;
		public override bool Equals(object other) => ReferenceEquals(this, other);
		public override int GetHashCode() => id;
		public override string ToString() => name + " (" + GetType().Name + ")";

		public static void Destroy(Object obj)
		{
			if (obj)
				Engine.destroyQueue.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			// This marks the root of a child object here, where Unity applies it only to root
			// objects and warns for others.
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null)
				go.transform.root.gameObject.keep = true;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Instantiate(original, position, rotation);
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool self = true, inScene, pending, keep;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.Register(this);
		}

		public Transform transform { get; }
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool activeSelf => self;
		public bool activeInHierarchy => self && inScene && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public Collider collider => GetComponent<Collider>();
		public Renderer renderer => GetComponent<Renderer>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Animation animation => GetComponent<Animation>();

		/// <summary>
		/// This compares the strings plainly here, while Unity logs an error for a tag that is not
		/// defined.
		/// </summary>
		public bool CompareTag(string tag) => this.tag == tag;

		public void SetActive(bool value)
		{
			if (self == value)
				return;
			bool was = activeInHierarchy;
			self = value;
			if (was && !activeInHierarchy)
				Engine.Deactivate(this);
			else if (!was && activeInHierarchy)
				Engine.Activate(this);
		}

		public void SetActiveRecursively(bool state)
		{
			foreach (Transform child in transform.children.ToArray())
				child.gameObject.SetActiveRecursively(state);
			SetActive(state);
		}

		public Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type, true);
			component.gameObject = this;
			components.Add(component);
			if (component is MonoBehaviour behaviour)
				Engine.Wake(behaviour);
			return component;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);
		public T GetComponent<T>() where T : class => GetComponent(typeof(T)) as T;
		public T[] GetComponents<T>() where T : class => components.FindAll(c => c is T).ConvertAll(c => c as T).ToArray();

		public void SendMessage(string methodName, object value = null)
		{
			if (!Engine.Send(this, methodName, value))
				Host.Print("SendMessage " + methodName + " has no receiver!");
		}

		public void SendMessageUpwards(string methodName, object value = null)
		{
			bool received = false;
			for (Transform t = transform; t != null; t = t.parent)
				received |= Engine.Send(t.gameObject, methodName, value);
			if (!received)
				Host.Print("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>
		/// This matches the whole name only, so "Parent/Child" finds only an object literally named
		/// that, while Unity's GameObject.Find follows it as a path.
		/// </summary>
		public static GameObject Find(string name) => Engine.objects.Find(go => go.name == name && go.activeInHierarchy);
		public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.Find(go => go.tag == tag && go.activeInHierarchy);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public Collider collider => gameObject.collider;
		public Renderer renderer => gameObject.renderer;
		public AudioSource audio => gameObject.audio;
		public Animation animation => gameObject.animation;

		public bool CompareTag(string tag) => gameObject.tag == tag;
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
		public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
	}

	public class Transform : Component
	{
		Vector3 localPos, localScl = Vector3.one;
		Quaternion localRot = Quaternion.identity;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		internal Transform() { }

		public Vector3 localPosition { get => localPos; set => localPos = value; }
		public Quaternion localRotation { get => localRot; set => localRot = value.normalized; }
		public Vector3 localScale { get => localScl; set => localScl = value; }
		public Vector3 localEulerAngles { get => localRot.eulerAngles; set => localRot = Quaternion.Euler(value); }
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public Transform root => parentTransform == null ? this : parentTransform.root;

		public Vector3 position
		{
			get => parentTransform == null ? localPos : parentTransform.TransformPoint(localPos);
			set => localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => parentTransform == null ? localRot : parentTransform.rotation * localRot;
			set => localRot = (parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value).normalized;
		}

		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl);

		// Keeps the world position, rotation and scale, as Unity does.
		public Transform parent
		{
			get => parentTransform;
			set
			{
				Vector3 worldPosition = position, worldScale = lossyScale;
				Quaternion worldRotation = rotation;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = worldPosition;
				rotation = worldRotation;
				Vector3 scale = value == null ? Vector3.one : value.lossyScale;
				localScl = new Vector3(Divide(worldScale.x, scale.x), Divide(worldScale.y, scale.y), Divide(worldScale.z, scale.z));
			}
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 p = localPos + localRot * Vector3.Scale(localScl, point);
			return parentTransform == null ? p : parentTransform.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = Quaternion.Inverse(localRot) * ((parentTransform == null ? point : parentTransform.InverseTransformPoint(point)) - localPos);
			return new Vector3(Divide(p.x, localScl.x), Divide(p.y, localScl.y), Divide(p.z, localScl.z));
		}

		public void Translate(Vector3 translation) => position += rotation * translation;
		public Transform FindChild(string name) => Find(name);

		public Transform Find(string name)
		{
			Transform found = this;
			foreach (string part in name.Split('/'))
				found = found?.children.Find(c => c.name == part);
			return found;
		}

		static float Divide(float a, float b) => b == 0 ? 0 : a / b;
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get => isEnabled;
			set
			{
				if (isEnabled == value)
					return;
				isEnabled = value;
				if (this is MonoBehaviour behaviour)
					Engine.EnabledChanged(behaviour);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, enableCalled, started;

		public bool useGUILayout { get; set; } = true;

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

		public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.invokes.Add(new Engine.Invocation { owner = this, name = methodName, due = Engine.Now + time, rate = repeatRate });
		}

		public bool IsInvoking(string methodName) => Engine.invokes.Exists(i => !i.done && i.owner == this && i.name == methodName);

		public void CancelInvoke(string methodName = null)
		{
			foreach (Engine.Invocation i in Engine.invokes)
				if (i.owner == this && (methodName == null || i.name == methodName))
					i.done = true;
		}

		public static void print(object message) => Debug.Log(message);
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal int frame;
		internal double until;
		internal bool endOfFrame, done;
	}
}
