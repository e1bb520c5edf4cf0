// Plain stand-in for the Unity engine, which is not rebuilt here: the object model (Object,
// GameObject, Component, Behaviour, MonoBehaviour, Transform), messages and coroutines, driven
// frame by frame by Host. It leaves out serialization beyond inspector defaults, Destroy, scale,
// physics, rendering and the editor.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;

		/// <summary>A component's name is its GameObject's name.</summary>
		public string name
		{
			get { Component c = this as Component; return c != null ? c.gameObject.name : objectName; }
			set { Component c = this as Component; if (c != null) c.gameObject.name = value; else objectName = value; }
		}

		public static Object Instantiate(Object original)
		{
			// Only a GameObject can be copied here: any other Object fails this cast, whereas
			// Unity's Instantiate also copies a component together with its GameObject.
			Transform t = ((GameObject)original).transform;
			return Instantiate(original, t.position, t.rotation);
		}

		/// <summary>Copies a GameObject (children, tag, components) into the scene, then wakes it.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = ((GameObject)original).Clone(null);
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (Component c in copy.ComponentsInChildren<Component>())
				if (c.gameObject.activeInHierarchy) Host.Send(c, "Awake");
			return copy;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		readonly int level = Host.levelId;
		readonly bool isPrefab;

		/// <summary>
		/// Any string is accepted as a tag; Unity throws for a tag it has not defined.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") {}

		public GameObject(string name) : this(name, false) {}

		internal GameObject(string name, bool prefab)
		{
			this.name = name;
			isPrefab = prefab;
			transform = (Transform)Attach(new Transform());
			Host.scene.Add(this);
		}

		/// <summary>In the loaded level and not part of a prefab.</summary>
		internal bool live { get { return level == Host.levelId && !transform.root.gameObject.isPrefab; } }

		internal bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>Live and active: what gets messages and what Find sees.</summary>
		internal bool activeInScene { get { return live && activeInHierarchy; } }

		Component Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		internal GameObject Clone(Transform parent)
		{
			GameObject copy = new GameObject(name);
			copy.tag = tag;
			copy.activeSelf = activeSelf;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			copy.transform.SetParent(parent, false);
			foreach (Component c in components)
				if (!(c is Transform)) copy.Attach(c.Copy());
			foreach (Transform child in transform.children)
				child.gameObject.Clone(copy.transform);
			return copy;
		}

		/// <summary>Gives null public lists, arrays and [Serializable] classes an empty instance, as Unity's serializer does.</summary>
		public T AddComponent<T>() where T : Component
		{
			T c = (T)Attach((Component)Activator.CreateInstance(typeof(T)));
			foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				Type t = f.FieldType;
				if (f.GetValue(c) != null) continue;
				if (t.IsArray)
					f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
				else if (t != typeof(string) && (t.IsDefined(typeof(SerializableAttribute), false) || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))))
					f.SetValue(c, Activator.CreateInstance(t));
			}
			if (activeInScene) Host.Send(c, "Awake");
			return c;
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
			if (!value)
				foreach (MonoBehaviour b in ComponentsInChildren<MonoBehaviour>()) b.routines.Clear();
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T) return (T)(object)c;
			return default(T);
		}

		public Component GetComponent(string typeName)
		{
			return components.Find(c => c.GetType().Name == typeName);
		}

		/// <summary>The object first, then its children depth first.</summary>
		public T GetComponentInChildren<T>()
		{
			// Components on inactive children are included, unlike Unity, whose default skips
			// inactive GameObjects.
			List<T> found = ComponentsInChildren<T>();
			return found.Count > 0 ? found[0] : default(T);
		}

		internal List<T> ComponentsInChildren<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
				if (c is T) found.Add((T)(object)c);
			foreach (Transform child in transform.children)
				found.AddRange(child.gameObject.ComponentsInChildren<T>());
			return found;
		}

		public static GameObject Find(string name)
		{
			return Host.scene.Find(g => g.activeInScene && g.name == name);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Host.scene.FindAll(g => g.activeInScene && g.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.GetComponent<Renderer>(); } }

		public T[] GetComponentsInChildren<T>()
		{
			return gameObject.ComponentsInChildren<T>().ToArray();
		}

		internal virtual Component Copy()
		{
			// The copy is shallow: arrays, lists and [Serializable] objects such as a Unit's
			// unitProperties stay shared with the original, and references to the original's own
			// objects are not redirected, whereas Unity's Instantiate copies serialized data and
			// remaps such references.
			return (Component)MemberwiseClone();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal class Routine
		{
			public IEnumerator body;
			public int frame;
			public double at;
		}

		internal bool started;
		internal List<Routine> routines = new List<Routine>();

		internal override Component Copy()
		{
			MonoBehaviour copy = (MonoBehaviour)base.Copy();
			copy.started = false;
			copy.routines = new List<Routine>();
			return copy;
		}

		/// <summary>Finds the IEnumerator method of that name, private ones included.</summary>
		public void StartCoroutine(string methodName)
		{
			MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			StartCoroutine((IEnumerator)m.Invoke(this, null));
		}

		/// <summary>Runs the routine at once to its first yield.</summary>
		public void StartCoroutine(IEnumerator routine)
		{
			Routine r = new Routine { body = routine };
			routines.Add(r);
			Step(r);
		}

		void Step(Routine r)
		{
			if (!r.body.MoveNext())
			{
				routines.Remove(r);
				return;
			}
			WaitForSeconds wait = r.body.Current as WaitForSeconds;
			r.frame = Host.frameCount;
			r.at = Time.now + (wait == null ? 0 : wait.seconds);
		}

		/// <summary>Resumes each routine whose wait is over, at most once a frame.</summary>
		internal void RunCoroutines()
		{
			foreach (Routine r in routines.ToArray())
				if (routines.Contains(r) && r.frame < Host.frameCount && Time.now >= r.at - 1e-6) Step(r);
		}

		public static void print(object message)
		{
			Console.WriteLine(message);
		}
	}

	/// <summary>Local position and rotation relative to the parent; no scale.</summary>
	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		internal Quaternion localRotation { get; set; } = Quaternion.identity;

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
			set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		/// <summary>Setting it keeps the world position.</summary>
		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		internal void SetParent(Transform newParent, bool keepWorld)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add(this);
			if (!keepWorld) return;
			position = pos;
			rotation = rot;
		}

		internal Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public Vector3 right { get { return rotation * new Vector3(1, 0, 0); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Transform FindChild(string childName)
		{
			// Matches a direct child's name only; Unity also accepts a path such as a/b.
			return children.Find(c => c.name == childName);
		}

		public void Rotate(Vector3 eulerAngles)
		{
			localRotation = localRotation * Quaternion.Euler(eulerAngles);
		}
	}
}
