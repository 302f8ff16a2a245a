// Stands in for the Unity engine: a GameObject with its Transform and components, active flags, tag and
// layer; lookups by type, class name, name, path and tag; messages sent by reflection.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool inScene, activeFlag = true;
		readonly Transform tr;

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			inScene = !Scene.building;
			tr = (Transform)AddRaw(typeof(Transform));
			if (inScene) Scene.roots.Add(this);
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeFlag; } }
		public bool activeInHierarchy { get { return activeFlag && (ReferenceEquals(tr.parentT, null) || tr.parentT.go.activeInHierarchy); } }

		// Whether this object takes part in the frame loop: in the scene, active and not destroyed.
		internal bool Live { get { return !destroyed && inScene && activeInHierarchy; } }

		public void SetActive(bool value)
		{
			if (activeFlag == value) return;
			bool was = Live;
			activeFlag = value;
			Scene.LiveChanged(this, was);
		}

		public bool CompareTag(string tag) { return this.tag == tag; }

		internal Component AddRaw(Type t)
		{
			Component c = (Component)Activator.CreateInstance(t, true);
			c.go = this;
			comps.Add(c);
			if (inScene && c is MonoBehaviour) Scene.behaviours.Add((MonoBehaviour)c);
			return c;
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == null || componentType.IsAbstract || !typeof(Component).IsAssignableFrom(componentType))
			{
				Debug.LogError("AddComponent: " + componentType + " is not a component type");
				return null;
			}
			foreach (RequireComponentAttribute r in componentType.GetCustomAttributes(typeof(RequireComponentAttribute), true))
				foreach (Type req in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (req != null && GetComponent(req) == null) AddComponent(req);
			Component c = AddRaw(componentType);
			Behaviour b = c as Behaviour;
			if (b != null && Live)
			{
				Scene.Awake(b);
				Scene.Enable(b);
			}
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(string className)
		{
			Type t = Scene.FindComponentType(className);
			if (t == null) Debug.LogError("AddComponent: no component class named " + className);
			return t == null ? null : AddComponent(t);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in comps) if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in comps) if (c.GetType().Name == type || c.GetType().FullName == type) return c;
			return null;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in comps) if (c is T) return (T)(object)c;
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in comps) if (c is T) list.Add((T)(object)c);
			return list.ToArray();
		}

		internal void Collect<T>(List<T> list, bool includeInactive, bool first)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in comps)
			{
				if (first && list.Count > 0) return;
				if (c is T) list.Add((T)(object)c);
			}
			foreach (Transform child in tr.children.ToArray()) child.go.Collect(list, includeInactive, first);
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			Collect(list, includeInactive, true);
			return list.Count > 0 ? list[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			Collect(list, includeInactive, false);
			return list.ToArray();
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = tr; !ReferenceEquals(t, null); t = t.parentT)
				if (t.go.activeInHierarchy)
				{
					T c = t.go.GetComponent<T>();
					if (c != null) return c;
				}
			return default(T);
		}

		// "name" finds an active object anywhere; "a/b/c" a path below an active object named a;
		// "/a/b/c" a path below the root object a.
		public static GameObject Find(string name)
		{
			bool rooted = name.StartsWith("/");
			if (rooted) name = name.Substring(1);
			int slash = name.IndexOf('/');
			string first = slash < 0 ? name : name.Substring(0, slash);
			foreach (GameObject go in rooted ? Scene.roots.ToArray() : Scene.AllObjects(false).ToArray())
			{
				if (go.name != first || !go.activeInHierarchy) continue;
				if (slash < 0) return go;
				Transform t = go.tr.Find(name.Substring(slash + 1));
				if (t != null && t.go.activeInHierarchy) return t.go;
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that is not defined gives an empty array in this stub, unlike Unity, which
			// throws for a tag missing from the project's tag list.
			return Scene.AllObjects(false).FindAll(go => go.tag == tag).ToArray();
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			// As in Unity, an inactive object receives no messages.
			bool received = false;
			if (activeInHierarchy)
				foreach (Component c in comps.ToArray())
					if (c is MonoBehaviour) received |= Scene.CallMessage((MonoBehaviour)c, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			List<MonoBehaviour> all = new List<MonoBehaviour>();
			Collect(all, false, false);
			bool received = false;
			foreach (MonoBehaviour b in all) received |= Scene.CallMessage(b, methodName, parameter);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
	}
}
