// Stand-in for Unity's object model (UnityEngine is an engine and is not rebuilt): objects that
// read as null once destroyed, game objects with components, transforms in a hierarchy,
// Instantiate, Destroy and the Find calls. The frame that drives them is in Engine.cs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public class Object
	{
		internal bool m_destroyed;
		string m_name = "";

		public virtual string name { get => m_name; set => m_name = value; }

		static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_destroyed;
		public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
		public override int GetHashCode() => base.GetHashCode();

		public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, null, null);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Clone(original, null, null, parent);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Engine.Clone(original, position, rotation, null);
		public static Object Instantiate(Object original) => Engine.Clone(original, null, null, null);
		public static Object Instantiate(Object original, Transform parent) => Engine.Clone(original, null, null, parent);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, position, rotation, null);

		/// <summary>Taken away at the end of the frame; null is ignored.</summary>
		public static void Destroy(Object obj) { if (!ReferenceEquals(obj, null)) Engine.s_pendingDestroys.Add(obj); }
		public static void DestroyObject(Object obj) => Destroy(obj);

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject l_object = target as GameObject ?? (target as Component)?.gameObject;
			// The root of the hierarchy is marked as kept even when a child or a child's component
			// is passed, whereas Unity keeps only root objects and ignores a child with a warning.
			if (l_object != null) l_object.transform.root.gameObject.m_keep = true;
		}

		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static T[] FindObjectsOfType<T>() where T : Object => (T[])FindObjectsOfType(typeof(T));
		public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();

		/// <summary>Scene objects only, active and not destroyed; the array's element type is the type asked.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> l_found = new List<Object>();
			foreach (GameObject l_object in Engine.SceneObjects())
			{
				if (type.IsInstanceOfType(l_object)) l_found.Add(l_object);
				l_found.AddRange(l_object.m_components.Where(c => type.IsInstanceOfType(c) && !c.m_destroyed));
			}
			Array l_array = Array.CreateInstance(type, l_found.Count);
			for (int i = 0; i < l_found.Count; i++) l_array.SetValue(l_found[i], i);
			return (Object[])l_array;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_inScene = true;
		internal bool m_keep;
		bool m_active = true;

		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; }
		public GameObject gameObject => this;
		public bool activeSelf => m_active;
		public bool activeInHierarchy => m_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Engine.s_objects.Add(this);
		}

		/// <summary>
		/// Only stores the flag: no OnEnable or OnDisable message is sent, unlike Unity.
		/// </summary>
		public void SetActive(bool value) { m_active = value; }

		internal void Attach(Component component)
		{
			component.m_gameObject = this;
			m_components.Add(component);
		}

		public T AddComponent<T>() where T : Component
		{
			// Only creates and attaches the component, whereas Unity runs a new script's Awake and
			// OnEnable inside AddComponent.
			T l_component = (T)Activator.CreateInstance(typeof(T), true);
			Attach(l_component);
			return l_component;
		}

		public T GetComponent<T>() => (T)(object)m_components.FirstOrDefault(c => c is T && !c.m_destroyed);
		internal T[] GetComponents<T>() => m_components.Where(c => c is T && !c.m_destroyed).Cast<T>().ToArray();

		/// <summary>This object's components first, then its children's, depth first.</summary>
		public T[] GetComponentsInChildren<T>() => transform.SelfAndDescendants().SelectMany(t => t.gameObject.GetComponents<T>()).ToArray();

		public T GetComponentInParent<T>()
		{
			for (Transform l_transform = transform; l_transform != null; l_transform = l_transform.parent)
			{
				T l_found = l_transform.gameObject.GetComponent<T>();
				if (l_found != null) return l_found;
			}
			return default;
		}

		/// <summary>Calls the method of that name on every script of this object.</summary>
		public void SendMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool l_received = false;
			foreach (MonoBehaviour l_script in m_components.OfType<MonoBehaviour>().ToArray())
			{
				l_received |= Engine.Send(l_script, methodName);
			}
			if (!l_received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.Log("SendMessage " + methodName + " has no receiver on " + name);
			}
		}

		/// <summary>The first active scene object of that name.</summary>
		public static GameObject Find(string name) => Engine.SceneObjects().FirstOrDefault(o => o.name == name);
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;
		public GameObject gameObject => m_gameObject;
		public Transform transform => m_gameObject.transform;
		public override string name { get => m_gameObject.name; set => m_gameObject.name = value; }
		public string tag { get => m_gameObject.tag; set => m_gameObject.tag = value; }
		public T GetComponent<T>() => m_gameObject.GetComponent<T>();
		/// <summary>
		/// Components on inactive children are returned too, which Unity's call without
		/// includeInactive leaves out.
		/// </summary>
		public T[] GetComponentsInChildren<T>() => m_gameObject.GetComponentsInChildren<T>();
		public T GetComponentInParent<T>() => m_gameObject.GetComponentInParent<T>();
		public void SendMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver) => m_gameObject.SendMessage(methodName, options);

		/// <summary>Called on the copy made by Instantiate, to copy what the copy must not share.</summary>
		internal virtual void OnCloned() { }
		/// <summary>
		/// A shallow copy of every field, private ones included, so a list or other reference field
		/// is shared with the original unless OnCloned replaces it, whereas Unity's Instantiate
		/// copies serialized lists and arrays and leaves non-serialized fields at their defaults.
		/// </summary>
		internal Component Copy() => (Component)MemberwiseClone();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_started;
	}

	/// <summary>Position, rotation and scale relative to the parent; a child moves, turns and mirrors with it.</summary>
	public class Transform : Component
	{
		Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		Quaternion m_localRotation = Quaternion.identity;

		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent
		{
			get => m_parent;
			set
			{
				// Only the world position and rotation are kept across the change, not the world
				// scale, which Unity's parent setter also keeps.
				Vector3 l_position = position;
				Quaternion l_rotation = rotation;
				m_parent?.m_children.Remove(this);
				m_parent = value;
				m_parent?.m_children.Add(this);
				position = l_position;
				rotation = l_rotation;
			}
		}


		/// <summary>Sets the parent keeping the local values, so the child moves to its place under it.</summary>
		internal void SetLocalParent(Transform value)
		{
			m_parent?.m_children.Remove(this);
			m_parent = value;
			m_parent.m_children.Add(this);
		}
		internal Transform root => m_parent == null ? this : m_parent.root;

		internal IEnumerable<Transform> SelfAndDescendants() => new[] { this }.Concat(m_children.SelectMany(c => c.SelfAndDescendants()));

		public Quaternion localRotation { get => m_localRotation; set => m_localRotation = value.Normalized(); }
		public Vector3 localEulerAngles => m_localRotation.eulerAngles;
		public Vector3 eulerAngles => rotation.eulerAngles;

		public Vector3 position
		{
			get => m_parent == null ? localPosition : m_parent.TransformPoint(localPosition);
			set => localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation;
			set => localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value.Normalized();
		}

		public Vector3 lossyScale => m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale);
		public Vector3 up => rotation * new Vector3(0, 1, 0);

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 l_point = localPosition + m_localRotation * Vector3.Scale(localScale, point);
			return m_parent == null ? l_point : m_parent.TransformPoint(l_point);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 l_point = (m_parent == null ? point : m_parent.InverseTransformPoint(point)) - localPosition;
			l_point = Quaternion.Inverse(m_localRotation) * l_point;
			return new Vector3(Divide(l_point.x, localScale.x), Divide(l_point.y, localScale.y), Divide(l_point.z, localScale.z));
		}

		static float Divide(float value, float scale) => scale == 0 ? 0 : value / scale;
	}
}
