// Stand-in for the Unity host (an engine, not rebuilt): the scene's objects, the frame loop that
// starts and updates the scripts, Instantiate's copies, the end-of-frame destroys and the scene
// loads. Scenes are built in code by the builder registered for their name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> s_objects = new List<GameObject>();
		internal static readonly List<Object> s_pendingDestroys = new List<Object>();
		static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();
		static readonly HashSet<Renderer> s_visible = new HashSet<Renderer>();
		static string s_pendingScene;

		/// <summary>The scene built last.</summary>
		public static string sceneName { get; private set; } = "";
		/// <summary>Set by Application.Quit.</summary>
		public static bool quitRequested;
		/// <summary>What the scripts threw; as in Unity, the frame goes on after a script's exception.</summary>
		public static readonly List<Exception> exceptions = new List<Exception>();

		public static void AddScene(string name, Action build) { s_scenes[name] = build; }

		/// <summary>Takes every object away, kept ones too, for a fresh start.</summary>
		public static void Reset()
		{
			foreach (GameObject l_object in s_objects.ToList()) DestroyNow(l_object);
			s_objects.Clear();
			s_pendingDestroys.Clear();
			s_visible.Clear();
			s_scenes.Clear();
			Physics2D.s_touching.Clear();
			exceptions.Clear();
			s_pendingScene = null;
			sceneName = "";
			quitRequested = false;
			Time.frameCount = 0;
			Time.time = 0;
			Input.SetKeys();
			Input.touchCount = 0;
			Screen.width = 1280;
			Screen.height = 720;
			CnControls.CnInputManager.Reset();
		}

		/// <summary>Keeps a GameObject out of the scene: no messages, no Find sees it; Instantiate copies it in.</summary>
		public static GameObject Prefab(GameObject prefab)
		{
			foreach (Transform l_transform in prefab.transform.SelfAndDescendants()) l_transform.gameObject.m_inScene = false;
			return prefab;
		}

		internal static void RequestLoad(string name) { s_pendingScene = name; }

		/// <summary>Destroys every object not kept by DontDestroyOnLoad, then builds the scene.</summary>
		public static void LoadScene(string name)
		{
			if (!s_scenes.TryGetValue(name, out Action l_build))
			{
				throw new InvalidOperationException("scene \"" + name + "\" is not held");
			}
			foreach (GameObject l_object in s_objects.Where(o => o.transform.parent == null && !o.m_keep).ToList()) DestroyNow(l_object);
			s_visible.RemoveWhere(r => r.m_destroyed);
			sceneName = name;
			Debug.Log("scene " + name);
			l_build();
		}

		public static void Run(int frames)
		{
			for (int i = 0; i < frames; i++) Frame();
		}

		/// <summary>One frame of 1/60 s: Start, FixedUpdate, physics, Update, Start of what the frame made, visibility, destroys, a scene load.</summary>
		public static void Frame()
		{
			Time.frameCount++;
			Time.time += Time.deltaTime;
			StartWaiting();
			Call("FixedUpdate");
			Physics2D.Step();
			Call("Update");
			StartWaiting();
			UpdateVisibility();
			while (s_pendingDestroys.Count > 0)
			{
				List<Object> l_destroys = s_pendingDestroys.ToList();
				s_pendingDestroys.Clear();
				foreach (Object l_object in l_destroys)
				{
					if (l_object is GameObject l_gameObject) DestroyNow(l_gameObject);
					else if (l_object is Component l_component && !(l_component is Transform)) DestroyNow(l_component);
				}
			}
			if (s_pendingScene != null)
			{
				string l_scene = s_pendingScene;
				s_pendingScene = null;
				LoadScene(l_scene);
			}
		}

		/// <summary>Starts every script not started yet, until none waits: what a Start makes starts in the same pass.</summary>
		static void StartWaiting()
		{
			List<MonoBehaviour> l_waiting;
			while ((l_waiting = Scripts().Where(s => !s.m_started).ToList()).Count > 0)
			{
				foreach (MonoBehaviour l_script in l_waiting)
				{
					if (!Runs(l_script) || l_script.m_started) continue;
					l_script.m_started = true;
					Send(l_script, "Start");
				}
			}
		}

		static void Call(string message)
		{
			foreach (MonoBehaviour l_script in Scripts().Where(s => s.m_started).ToList())
			{
				if (Runs(l_script)) Send(l_script, message);
			}
		}

		static bool Runs(MonoBehaviour script) => script.enabled && !script.m_destroyed && script.gameObject.m_inScene && script.gameObject.activeInHierarchy;

		internal static List<GameObject> SceneObjects() => s_objects.Where(o => o.m_inScene && !o.m_destroyed && o.activeInHierarchy).ToList();

		static IEnumerable<MonoBehaviour> Scripts() => SceneObjects().SelectMany(o => o.m_components.OfType<MonoBehaviour>()).Where(s => s.enabled && !s.m_destroyed);

		/// <summary>Calls the named message method of a script, if it has one; returns whether it had.</summary>
		internal static bool Send(MonoBehaviour script, string message, params object[] arguments)
		{
			Type l_type = script.GetType();
			if (!s_methods.TryGetValue((l_type, message), out MethodInfo l_method))
			{
				for (Type t = l_type; t != null && l_method == null; t = t.BaseType)
				{
					l_method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == message && m.GetParameters().Length == arguments.Length);
				}
				s_methods[(l_type, message)] = l_method;
			}
			if (l_method == null) return false;
			try
			{
				l_method.Invoke(script, arguments);
			}
			catch (TargetInvocationException e)
			{
				exceptions.Add(e.InnerException);
				Console.WriteLine("exception in " + l_type.Name + "." + message + ": " + e.InnerException.Message);
			}
			return true;
		}

		static void SendAll(GameObject target, string message, params object[] arguments)
		{
			foreach (MonoBehaviour l_script in target.m_components.OfType<MonoBehaviour>().ToList())
			{
				if (!l_script.m_destroyed) Send(l_script, message, arguments);
			}
		}

		internal static void SendTrigger(Collider2D a, Collider2D b, string message)
		{
			SendAll(a.gameObject, message, b);
			SendAll(b.gameObject, message, a);
		}

		/// <summary>A renderer is seen while enabled, active and meeting an enabled camera's view.</summary>
		static void UpdateVisibility()
		{
			List<Camera> l_cameras = SceneObjects().SelectMany(o => o.GetComponents<Camera>()).Where(c => c.enabled).ToList();
			foreach (Renderer l_renderer in s_objects.Where(o => o.m_inScene && !o.m_destroyed).SelectMany(o => o.GetComponents<Renderer>()).ToList())
			{
				bool l_seen = l_renderer.enabled && l_renderer.gameObject.activeInHierarchy && l_cameras.Any(c => c.Sees(l_renderer.bounds));
				if (l_seen && s_visible.Add(l_renderer)) SendAll(l_renderer.gameObject, "OnBecameVisible");
				else if (!l_seen && s_visible.Remove(l_renderer)) SendAll(l_renderer.gameObject, "OnBecameInvisible");
			}
			s_visible.RemoveWhere(r => r.m_destroyed);
		}

		static void DestroyNow(GameObject target)
		{
			if (target.m_destroyed) return;
			foreach (Transform l_transform in target.transform.SelfAndDescendants().ToList())
			{
				GameObject l_object = l_transform.gameObject;
				SendAll(l_object, "OnDestroy");
				foreach (Component l_component in l_object.m_components) l_component.m_destroyed = true;
				l_object.m_destroyed = true;
				s_objects.Remove(l_object);
			}
			target.transform.parent?.m_children.Remove(target.transform);
		}

		static void DestroyNow(Component target)
		{
			if (target.m_destroyed) return;
			if (target is MonoBehaviour l_script) Send(l_script, "OnDestroy");
			target.m_destroyed = true;
			target.gameObject.m_components.Remove(target);
		}

		/// <summary>
		/// Copies the whole GameObject of the original with its children and components; a
		/// reference that points inside the copied hierarchy points at the copy.
		/// </summary>
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
		{
			GameObject l_source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> l_copies = new Dictionary<Object, Object>();
			GameObject l_copy = CopyTree(l_source, l_copies);
			l_copy.name = l_source.name + "(Clone)";
			foreach (MonoBehaviour l_script in l_copies.Values.OfType<MonoBehaviour>()) PointInside(l_script, l_copies);
			if (parent != null) l_copy.transform.SetLocalParent(parent);
			if (position.HasValue)
			{
				l_copy.transform.position = position.Value;
				l_copy.transform.rotation = rotation.Value;
			}
			return l_copies[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> copies)
		{
			GameObject l_copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			l_copy.SetActive(source.activeSelf);
			l_copy.transform.localPosition = source.transform.localPosition;
			l_copy.transform.localRotation = source.transform.localRotation;
			l_copy.transform.localScale = source.transform.localScale;
			copies[source] = l_copy;
			copies[source.transform] = l_copy.transform;
			foreach (Component l_component in source.m_components.Where(c => !(c is Transform) && !c.m_destroyed))
			{
				Component l_clone = l_component.Copy();
				if (l_clone is MonoBehaviour l_script) l_script.m_started = false;
				l_copy.Attach(l_clone);
				l_clone.OnCloned();
				copies[l_component] = l_clone;
			}
			foreach (Transform l_child in source.transform.m_children)
			{
				CopyTree(l_child.gameObject, copies).transform.SetLocalParent(l_copy.transform);
			}
			return l_copy;
		}

		static void PointInside(MonoBehaviour script, Dictionary<Object, Object> copies)
		{
			for (Type t = script.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (FieldInfo l_field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object l_value = l_field.GetValue(script);
					if (l_value is Object l_object && copies.TryGetValue(l_object, out Object l_inside))
					{
						l_field.SetValue(script, l_inside);
					}
					else if (l_value is Array l_array && typeof(Object).IsAssignableFrom(l_array.GetType().GetElementType()))
					{
						Array l_newArray = (Array)l_array.Clone();
						for (int i = 0; i < l_newArray.Length; i++)
						{
							if (l_newArray.GetValue(i) is Object l_element && copies.TryGetValue(l_element, out Object l_elementCopy))
							{
								l_newArray.SetValue(l_elementCopy, i);
							}
						}
						l_field.SetValue(script, l_newArray);
					}
				}
			}
		}
	}
}
