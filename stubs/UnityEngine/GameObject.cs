// Stand-in for UnityEngine.GameObject: components, activation (old and new API), messages by name, Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps the Transform as the first entry of its component list and hands each object built by
	/// the public constructor to Engine.AddRoot. Every lookup and message skips components whose
	/// destroyed flag is set. Activation changes are wrapped in Engine.ActivationSnapshot before
	/// the flag changes and Engine.ActivationChanged after it.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool isAsset;
		internal bool keepOnLoad;
		public int layer;
		public string tag = "Untagged";

		public GameObject(string name) : this(name, false)
		{
		}

		internal GameObject(string name, bool asset)
		{
			this.name = name;
			isAsset = asset;
			Transform t = new Transform();
			t.gameObject = this;
			components.Add(t);
			if (!asset) Engine.AddRoot(this);
		}

		public Transform transform
		{
			get { return (Transform)components[0]; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || !activeSelf) return false;
				Transform parent = transform.parent;
				return (object)parent == null || parent.gameObject.activeInHierarchy;
			}
		}

		public bool active
		{
			get { return activeInHierarchy; }
			set
			{
				if (activeSelf == value) return;
				List<KeyValuePair<GameObject, bool>> before = Engine.ActivationSnapshot(this);
				activeSelf = value;
				Engine.ActivationChanged(before);
			}
		}

		public void SetActiveRecursively(bool state)
		{
			List<KeyValuePair<GameObject, bool>> before = Engine.ActivationSnapshot(this);
			foreach (GameObject go in transform.Hierarchy()) go.activeSelf = state;
			Engine.ActivationChanged(before);
		}

		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == null) throw new ArgumentNullException("componentType");
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.gameObject = this;
			components.Add(c);
			if (!isAsset) Engine.ComponentAdded(c);
			return c;
		}

		internal void RemoveComponent(Component c)
		{
			components.Remove(c);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) {
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components) {
				if (!c.destroyed && c is T) list.Add((T)(object)c);
			}
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			foreach (GameObject go in transform.Hierarchy()) {
				if (!go.activeInHierarchy && !isAsset) continue;
				T found = go.GetComponent<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			foreach (GameObject go in transform.Hierarchy()) {
				if (!includeInactive && !isAsset && !go.activeInHierarchy) continue;
				list.AddRange(go.GetComponents<T>());
			}
			return list.ToArray();
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy) return;
			bool received = false;
			foreach (Component c in components.ToArray()) {
				if (!c.destroyed && Messages.Invoke(c, methodName, value)) received = true;
			}
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public static GameObject Find(string name)
		{
			string[] path = name.Trim('/').Split('/');
			foreach (GameObject go in Engine.AllSceneObjects()) {
				if (!go.activeInHierarchy || go.name != path[path.Length - 1]) continue;
				Transform t = go.transform;
				bool match = true;
				for (int i = path.Length - 2; i >= 0 && match; i--) {
					t = t.parent;
					match = (object)t != null && t.name == path[i];
				}
				if (match && (!name.StartsWith("/") || (object)t.parent == null)) return go;
			}
			return null;
		}
	}
}
