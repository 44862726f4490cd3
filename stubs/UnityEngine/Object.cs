// Stand-in for the Unity engine (UnityEngine.dll): the scene's objects, components and behaviours,
// with only the members the game's scripts call. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		// A destroyed object equals null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return other is Object && this == (Object)other;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Only the root object's components are copied, as shallow copies: its children are not
		/// cloned, and the clone is active whatever the source's state. Unity clones the whole
		/// hierarchy, keeps the active state and copies serialized fields deeply.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject(source.name + "(Clone)");
			copy.tag = source.tag;
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component component in source.components)
			{
				if (!(component is Transform))
				{
					copy.Attach(component.Copy());
				}
			}
			return copy;
		}

		/// <summary>
		/// Destruction happens at once and calls OnDisable but never OnDestroy, while Unity
		/// destroys at the end of the frame and calls OnDestroy.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj == null)
			{
				return;
			}
			GameObject gameObject = obj as GameObject;
			if (gameObject != null)
			{
				foreach (Transform child in gameObject.transform.children.ToArray())
				{
					Destroy(child.gameObject);
				}
				foreach (Component component in gameObject.components.ToArray())
				{
					Destroy(component);
				}
				gameObject.transform.parent = null;
				Engine.objects.Remove(gameObject);
			}
			else
			{
				Component component = (Component)obj;
				MonoBehaviour behaviour = component as MonoBehaviour;
				if (behaviour != null && component.gameObject.activeInHierarchy)
				{
					behaviour.Call("OnDisable");
				}
				component.gameObject.components.Remove(component);
				Engine.behaviours.Remove(behaviour);
			}
			obj.destroyed = true;
		}

		/// <summary>
		/// This takes only a GameObject, so a component given here fails the cast, while Unity
		/// keeps that component's object.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			((GameObject)target).kept = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (MonoBehaviour behaviour in Engine.behaviours)
			{
				if (type.IsInstanceOfType(behaviour) && behaviour.gameObject.activeInHierarchy)
				{
					return behaviour;
				}
			}
			return null;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool kept;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			Attach(component);
			return component;
		}

		// Adds a component; a behaviour in the scene gets Awake, then OnEnable if its object is active.
		internal void Attach(Component component)
		{
			component.gameObject = this;
			components.Add(component);
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null && Engine.objects.Contains(this))
			{
				Engine.behaviours.Add(behaviour);
				// Awake runs here even when the object is inactive, while Unity waits until the
				// object is first active.
				behaviour.Call("Awake");
				if (!behaviour.destroyed && activeInHierarchy)
				{
					behaviour.Call("OnEnable");
				}
			}
		}

		public T GetComponent<T>()
		{
			foreach (Component component in components)
			{
				if (component is T found)
				{
					return found;
				}
			}
			return default(T);
		}

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			activeSelf = value;
			if (was != activeInHierarchy)
			{
				Notify(this, value ? "OnEnable" : "OnDisable");
			}
		}

		static void Notify(GameObject gameObject, string message)
		{
			foreach (Component component in gameObject.components.ToArray())
			{
				MonoBehaviour behaviour = component as MonoBehaviour;
				if (behaviour != null)
				{
					behaviour.Call(message);
				}
			}
			foreach (Transform child in gameObject.transform.children.ToArray())
			{
				if (child.gameObject.activeSelf)
				{
					Notify(child.gameObject, message);
				}
			}
		}

		public static GameObject Find(string name)
		{
			// This matches the object's name only, while Unity also accepts a path such as
			// parent/child.
			return Engine.objects.Find(g => g.name == name && g.activeInHierarchy);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Engine.objects.Find(g => g.tag == tag && g.activeInHierarchy);
		}

		// Calls the method on every behaviour of this object that has it; none is no error.
		public void SendMessage(string methodName, object value = null)
		{
			// This stays silent when no behaviour has the method, while Unity by default logs an
			// error.
			foreach (Component component in components.ToArray())
			{
				MonoBehaviour behaviour = component as MonoBehaviour;
				if (behaviour != null)
				{
					behaviour.Call(methodName, value);
				}
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public string tag
		{
			get { return gameObject.tag; }
			set { gameObject.tag = value; }
		}

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public AudioSource audio
		{
			get { return GetComponent<AudioSource>(); }
		}

		public Camera camera
		{
			get { return GetComponent<Camera>(); }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		internal virtual Component Copy()
		{
			return (Component)MemberwiseClone();
		}
	}

	// Holds the world position; a child follows its parent's moves. Rotation is kept as euler angles.
	public class Transform : Component
	{
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation;
		internal List<Transform> children = new List<Transform>();
		Vector3 worldPosition;
		Transform parentTransform;

		public Vector3 position
		{
			get { return worldPosition; }
			set
			{
				Vector3 delta = value - worldPosition;
				worldPosition = value;
				foreach (Transform child in children)
				{
					child.position += delta;
				}
			}
		}

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if ((object)parentTransform != null)
				{
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if ((object)value != null)
				{
					value.children.Add(this);
				}
			}
		}

		public void Translate(Vector3 translation)
		{
			// The move is in world space, while Unity's Translate moves along the object's own
			// axes unless told otherwise.
			position += translation;
		}

		public void Rotate(Vector3 axis, float angle)
		{
			// The angle is added to the euler angles, and a parent's rotation here turns neither
			// its children nor their positions, as it would in Unity.
			rotation.euler += axis * angle;
		}
	}

	public class MonoBehaviour : Component
	{
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal List<Coroutine> coroutines = new List<Coroutine>();
		internal bool started;

		// Calls a message method by name, private too; one that returns IEnumerator runs as a coroutine.
		internal void Call(string methodName, object value = null)
		{
			string key = GetType().FullName + "." + methodName;
			MethodInfo method;
			if (!methods.TryGetValue(key, out method))
			{
				method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				methods[key] = method;
			}
			if (method == null)
			{
				return;
			}
			object result = method.Invoke(this, method.GetParameters().Length == 0 ? null : new object[] { value });
			if (result is IEnumerator)
			{
				Begin((IEnumerator)result, methodName);
			}
		}

		public void StartCoroutine(string methodName)
		{
			Call(methodName);
		}

		public void StartCoroutine(IEnumerator routine)
		{
			Begin(routine, null);
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine coroutine in coroutines.ToArray())
			{
				if (coroutine.name == methodName)
				{
					coroutine.done = true;
					coroutines.Remove(coroutine);
				}
			}
		}

		void Begin(IEnumerator routine, string methodName)
		{
			Coroutine coroutine = new Coroutine { routine = routine, name = methodName };
			coroutines.Add(coroutine);
			Step(coroutine);
		}

		// Runs the coroutine up to its next yield and notes when it is due again.
		internal void Step(Coroutine coroutine)
		{
			if (!coroutine.routine.MoveNext())
			{
				coroutine.done = true;
				coroutines.Remove(coroutine);
				return;
			}
			object yielded = coroutine.routine.Current;
			WaitForSeconds wait = yielded as WaitForSeconds;
			coroutine.endOfFrame = yielded is WaitForEndOfFrame;
			coroutine.dueFrame = Engine.frame + 1;
			// Any other yielded value waits one frame here, while Unity waits on a yielded
			// coroutine or async operation until it finishes.
			coroutine.dueTime = Time.time + (wait == null ? 0 : wait.seconds);
		}

		internal override Component Copy()
		{
			MonoBehaviour copy = (MonoBehaviour)base.Copy();
			copy.coroutines = new List<Coroutine>();
			return copy;
		}
	}

	public class Coroutine
	{
		internal IEnumerator routine;
		internal string name;
		internal bool done;
		internal bool endOfFrame;
		internal int dueFrame;
		internal double dueTime;
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class WaitForEndOfFrame
	{
	}
}
