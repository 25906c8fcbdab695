// Stand-in for the Unity engine: GameObject (components, activation, messages).
using System;
using System.Collections.Generic;
using System.Linq;
namespace UnityEngine {
	public sealed class GameObject : Object {
		/// <summary>
		/// Any string can be assigned as a tag here, whereas Unity throws when the tag is not
		/// defined in the project.
		/// </summary>
		public string tag = "Untagged";
		public int layer;
		internal bool _active = true, isAsset;
		internal readonly List<Component> components = new List<Component>();
		public Transform transform { get; }
		public GameObject(string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}
		public GameObject gameObject { get { return this; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public bool activeSelf { get { return _active; } }
		public bool activeInHierarchy { get { return _active && ((object)transform._parent == null || transform._parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value) {
			if (_active == value) return;
			bool was = activeInHierarchy;
			_active = value;
			if (was != activeInHierarchy) Engine.ActiveChanged(this);
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) {
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var t in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (t != null && GetComponent(t) == null) AddComponent(t);
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (type.Assembly != typeof(Object).Assembly) CopyFields(c, c, new Dictionary<object, object>(), 0);
			if (!Engine.building && !isAsset && activeInHierarchy) Engine.WakeComponent(c);
			return c;
		}
		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public T[] GetComponents<T>() where T : Component { return components.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>() where T : Component { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component {
			var list = new List<T>();
			Collect(list, includeInactive);
			return list.ToArray();
		}
		void Collect<T>(List<T> list, bool all) {
			if (!all && !activeInHierarchy) return;
			list.AddRange(components.OfType<T>());
			foreach (var ch in transform.children) ch.gameObject.Collect(list, all);
		}
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			if (!Receive(methodName, value, false) && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			if (!Receive(methodName, parameter, true) && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}
		bool Receive(string methodName, object value, bool children) {
			if (!activeInHierarchy) return false;
			bool any = false;
			foreach (var c in components.ToArray()) any |= Engine.Send(c, methodName, value);
			if (children) foreach (var ch in transform.children.ToArray()) any |= ch.gameObject.Receive(methodName, value, true);
			return any;
		}
	}
}
