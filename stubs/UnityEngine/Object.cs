// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, ScriptableObject, Transform) and its player loop. Written from what the game's
// scripts and player/ call; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_destroyed;

		public virtual string name { get; set; }

		public override string ToString()
		{
			return m_destroyed ? "null" : name + " (" + GetType().FullName + ")";
		}

		public override bool Equals(object p_other) { return base.Equals(p_other); }

		public override int GetHashCode() { return base.GetHashCode(); }

		// A destroyed object equals null, as in Unity.
		public static bool operator ==(Object p_a, Object p_b)
		{
			bool p_aNull = (object)p_a == null || p_a.m_destroyed;
			bool p_bNull = (object)p_b == null || p_b.m_destroyed;
			return p_aNull || p_bNull ? p_aNull && p_bNull : ReferenceEquals(p_a, p_b);
		}

		public static bool operator !=(Object p_a, Object p_b) { return !(p_a == p_b); }

		/// <summary>
		/// Takes only a GameObject here, and a component passed in throws; Unity also clones a
		/// component's object and returns the copied component. References inside the copied tree
		/// still point at the originals, whereas Unity repoints them to the copies.
		/// </summary>
		public static Object Instantiate(Object p_original)
		{
			GameObject p_clone = ((GameObject)p_original).Clone(null);
			p_clone.name = p_original.name + "(Clone)";
			Engine.Refresh(p_clone);
			return p_clone;
		}

		/// <summary>
		/// Destroys at once and takes only a GameObject; Unity destroys at the end of the frame
		/// and, for a component, removes only that component.
		/// </summary>
		public static void Destroy(Object p_object)
		{
			((GameObject)p_object).DestroyTree();
		}

		public static void DestroyObject(Object p_object) { Destroy(p_object); }

		// No scene is ever unloaded here, so there is nothing to keep.
		public static void DontDestroyOnLoad(Object p_object) { }

		// The components of type T on the scene's active objects.
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Engine.s_objects.Where(p => p.activeInHierarchy).SelectMany(p => p.m_components).OfType<T>().ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal readonly bool m_inScene;
		bool m_active = true;

		public GameObject(string name) : this(name, true) { }

		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (Type p_type in components)
				AddComponent(p_type);
		}

		// An object outside the scene (a prefab template) gets no life cycle and no frames.
		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			m_inScene = inScene;
			transform = new Transform();
			Attach(transform);
			if (inScene)
				Engine.s_objects.Add(this);
		}

		public Transform transform { get; }

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return m_active; } }

		public bool activeInHierarchy
		{
			get { return m_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			m_active = value;
			Engine.Refresh(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type p_type)
		{
			foreach (RequireComponent p_require in p_type.GetCustomAttributes(typeof(RequireComponent), true))
				if (m_components.All(p => !p_require.m_Type0.IsInstanceOfType(p)))
					AddComponent(p_require.m_Type0);
			Component p_component = Attach((Component)Activator.CreateInstance(p_type));
			Engine.Refresh(this);
			return p_component;
		}

		Component Attach(Component p_component)
		{
			p_component.gameObject = this;
			m_components.Add(p_component);
			return p_component;
		}

		public T GetComponent<T>() { return m_components.OfType<T>().FirstOrDefault(); }

		public T[] GetComponents<T>() { return m_components.OfType<T>().ToArray(); }

		// Itself first, then its active children, depth first.
		public T GetComponentInChildren<T>()
		{
			// The object's own component is returned even when it is inactive; Unity returns only
			// components on active objects.
			T p_found = GetComponent<T>();
			foreach (Transform p_child in transform.m_children)
				if (p_found == null && p_child.gameObject.activeSelf)
					p_found = p_child.gameObject.GetComponentInChildren<T>();
			return p_found;
		}

		public static GameObject Find(string name)
		{
			// Matches whole names only; Unity's GameObject.Find also takes a path such as "a/b".
			return Engine.s_objects.FirstOrDefault(p => p.name == name && p.activeInHierarchy);
		}

		// Calls the named method, public or not, on each behaviour that has it.
		public void SendMessage(string methodName, object value = null)
		{
			// With no receiver nothing happens here; by default, Unity's SendMessage logs an error
			// in that case.
			foreach (MonoBehaviour p_behaviour in m_components.OfType<MonoBehaviour>().ToArray())
				Engine.Call(p_behaviour, methodName, value == null ? new object[0] : new[] { value });
		}

		internal GameObject Clone(Transform p_parent)
		{
			GameObject p_clone = new GameObject(name, true);
			p_clone.m_active = m_active;
			p_clone.transform.SetParent(p_parent);
			p_clone.transform.localPosition = transform.localPosition;
			p_clone.transform.localScale = transform.localScale;
			p_clone.transform.localEulerAngles = transform.localEulerAngles;
			foreach (Component p_component in m_components.Skip(1))
			{
				Component p_copy = p_clone.Attach((Component)Activator.CreateInstance(p_component.GetType()));
				if (p_component is Behaviour p_behaviour)
					((Behaviour)p_copy).m_enabled = p_behaviour.m_enabled;
				// Lists, arrays and other references are not copied, so the copy keeps its own
				// initial values; Unity's Instantiate copies serialized lists and arrays too.
				for (Type p_type = p_component.GetType(); p_type != typeof(MonoBehaviour) && p_type != typeof(Behaviour) && p_type != typeof(Component); p_type = p_type.BaseType)
					foreach (FieldInfo p_field in p_type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (p_field.FieldType.IsValueType || p_field.FieldType == typeof(string) || typeof(Object).IsAssignableFrom(p_field.FieldType))
							p_field.SetValue(p_copy, p_field.GetValue(p_component));
			}
			foreach (Transform p_child in transform.m_children)
				p_child.gameObject.Clone(p_clone.transform);
			return p_clone;
		}

		internal void DestroyTree()
		{
			foreach (Transform p_child in transform.m_children.ToArray())
				p_child.gameObject.DestroyTree();
			foreach (MonoBehaviour p_behaviour in m_components.OfType<MonoBehaviour>())
			{
				if (p_behaviour.m_on)
					Engine.Call(p_behaviour, "OnDisable");
				if (p_behaviour.m_awoken)
					Engine.Call(p_behaviour, "OnDestroy");
			}
			foreach (Component p_component in m_components)
				p_component.m_destroyed = true;
			m_destroyed = true;
			transform.SetParent(null);
			Engine.s_objects.Remove(this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }

		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set { m_enabled = value; Engine.Refresh(gameObject); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken, m_on, m_started;

		// Runs the coroutine to its end at once; a yielded WWW is waited for when its result is read.
		public void StartCoroutine(IEnumerator routine)
		{
			while (routine.MoveNext())
				(routine.Current as WWW)?.Wait();
		}
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type)
		{
			return (ScriptableObject)Activator.CreateInstance(type);
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> m_children = new List<Transform>();
		Transform m_parent;
		Vector3 m_euler;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return m_parent; }
			// The local position stays as it was, so the world position moves; Unity's parent
			// setter keeps the world position.
			set { SetParent(value); Engine.Refresh(gameObject); }
		}

		internal void SetParent(Transform p_parent)
		{
			m_parent?.m_children.Remove(this);
			m_parent = p_parent;
			p_parent?.m_children.Add(this);
		}

		public int childCount { get { return m_children.Count; } }

		public Transform GetChild(int index) { return m_children[index]; }

		// A path of child names, "a/b"; inactive children are found too.
		public Transform FindChild(string path)
		{
			Transform p_found = this;
			foreach (string p_name in path.Split('/'))
				p_found = p_found?.m_children.FirstOrDefault(p => p.name == p_name);
			return p_found;
		}

		Vector3 parentPosition { get { return m_parent == null ? Vector3.zero : m_parent.position; } }

		public Vector3 position
		{
			// Parents' rotation and scale are ignored here; Unity's world position applies them.
			get { return parentPosition + localPosition; }
			set { localPosition = value - parentPosition; }
		}

		// Kept in [0, 360) on each axis.
		public Vector3 localEulerAngles
		{
			get { return m_euler; }
			set { m_euler = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
		}

		static float Wrap(float p_angle) { return (p_angle % 360f + 360f) % 360f; }

		public Quaternion localRotation
		{
			get { return new Quaternion(m_euler); }
			set { localEulerAngles = value.eulerAngles; }
		}

		public Quaternion rotation
		{
			// This is the local rotation alone; Unity's rotation combines it with the parents'
			// rotations.
			get { return localRotation; }
			set { localRotation = value; }
		}

		public void Rotate(Vector3 eulers) { localEulerAngles = m_euler + eulers; }

		public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle)); }
	}

	// The stand-in's own player loop; not a Unity name. Only player/ and tests call Frame.
	public static class Engine
	{
		internal static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly List<Action> s_pending = new List<Action>();

		// Runs at the start of the next frame, as a message from Android arrives.
		internal static void Post(Action p_message)
		{
			lock (s_pending)
				s_pending.Add(p_message);
		}

		public static void Frame()
		{
			Time.time += Time.deltaTime;
			Action[] p_messages;
			lock (s_pending)
			{
				p_messages = s_pending.ToArray();
				s_pending.Clear();
			}
			foreach (Action p_message in p_messages)
				p_message();
			MonoBehaviour[] p_behaviours = Object.FindObjectsOfType<MonoBehaviour>();
			foreach (MonoBehaviour p_behaviour in p_behaviours)
				if (Live(p_behaviour) && !p_behaviour.m_started)
				{
					p_behaviour.m_started = true;
					Call(p_behaviour, "Start");
				}
			foreach (string p_step in new[] { "FixedUpdate", "Update", "LateUpdate" })
				foreach (MonoBehaviour p_behaviour in p_behaviours)
					if (Live(p_behaviour) && p_behaviour.m_started)
						Call(p_behaviour, p_step);
		}

		static bool Live(MonoBehaviour p_behaviour)
		{
			return !p_behaviour.m_destroyed && p_behaviour.enabled && p_behaviour.gameObject.activeInHierarchy;
		}

		// Awake once an object is first active in the scene; OnEnable/OnDisable as that changes.
		internal static void Refresh(GameObject p_object)
		{
			if (!p_object.m_inScene || p_object.m_destroyed)
				return;
			foreach (MonoBehaviour p_behaviour in p_object.m_components.OfType<MonoBehaviour>().ToArray())
			{
				if (!p_behaviour.m_awoken && p_object.activeInHierarchy)
				{
					p_behaviour.m_awoken = true;
					Call(p_behaviour, "Awake");
				}
				bool p_on = p_behaviour.m_awoken && p_behaviour.enabled && p_object.activeInHierarchy && !p_behaviour.m_destroyed;
				if (p_on != p_behaviour.m_on)
				{
					p_behaviour.m_on = p_on;
					Call(p_behaviour, p_on ? "OnEnable" : "OnDisable");
				}
			}
			foreach (Transform p_child in p_object.transform.m_children.ToArray())
				Refresh(p_child.gameObject);
		}

		// An exception in a script is logged with its stack and the caller goes on, as in Unity.
		internal static void Call(MonoBehaviour p_behaviour, string p_method, params object[] p_args)
		{
			for (Type p_type = p_behaviour.GetType(); p_type != null; p_type = p_type.BaseType)
			{
				MethodInfo p_info = p_type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(p => p.Name == p_method && p.GetParameters().Length == p_args.Length);
				if (p_info == null)
					continue;
				try
				{
					p_info.Invoke(p_behaviour, p_args);
				}
				catch (TargetInvocationException e)
				{
					Debug.LogError(e.InnerException);
				}
				return;
			}
		}
	}
}
