// Stand-in for the Unity engine: Object (Unity's null, Instantiate copying as Unity's serializer, Destroy, Find).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
namespace UnityEngine {
	public class Object {
		static int _ids;
		internal int id = ++_ids;
		internal bool destroyed;
		string _name = "";
		public string name {
			get { return this is Component c ? c.gameObject.name : _name; }
			set { if (this is Component c) c.gameObject.name = value; else _name = value; }
		}
		static bool Gone(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return (object)a == null || (object)b == null ? Gone(a) && Gone(b) : (object)a == b; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Gone(o); }
		public override bool Equals(object o) { return base.Equals(o); }
		public override int GetHashCode() { return id; }
		public override string ToString() { return Gone(this) ? "null" : name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (obj) Engine.destroys.Add(new KeyValuePair<Object, double>(obj, Time._time + t)); }
		public static Object FindObjectOfType(Type type) { return Engine.Found(type).FirstOrDefault(); }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T>() where T : Object { return Engine.Found(typeof(T)).Cast<T>().ToArray(); }

		/// <summary>
		/// A null original ends in a NullReferenceException here, where Unity throws an
		/// ArgumentException saying the object to instantiate is null.
		/// </summary>
		public static Object Instantiate(Object original) { return Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation); }
		static Object Clone(Object original, Vector3? pos, Quaternion? rot) {
			GameObject src = original is Component oc ? oc.gameObject : original as GameObject;
			if ((object)src == null) {
				var o = (Object)original.MemberwiseClone();
				o.id = ++_ids;
				o.name = original.name + "(Clone)";
				return o;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CloneTree(src, null, map);
			copy.name = src.name + "(Clone)";
			foreach (var pair in map.ToArray())
				if (pair.Key is Component c && !(c is Transform)) {
					var n = (Component)pair.Value;
					if (c is Behaviour b) ((Behaviour)n)._enabled = b._enabled;
					if (BuiltIn(c.GetType())) foreach (var f in Fields(c.GetType())) f.SetValue(n, Deep(f.GetValue(c), map));
					else CopyFields(c, n, map, 0);
				}
			if (pos.HasValue) { copy.transform.position = pos.Value; copy.transform.rotation = rot.Value; }
			Engine.Wake(copy);
			return (Object)map[original];
		}
		static GameObject CloneTree(GameObject s, Transform parent, Dictionary<object, object> map) {
			var g = new GameObject(s.name) { tag = s.tag, layer = s.layer };
			g._active = s._active;
			Transform st = s.transform, t = g.transform;
			map[s] = g;
			map[st] = t;
			t._pos = st._pos; t._rot = st._rot; t._scale = st._scale;
			if ((object)parent != null) { t._parent = parent; parent.children.Add(t); }
			foreach (var c in s.components)
				if (!(c is Transform)) {
					var n = (Component)Activator.CreateInstance(c.GetType(), true);
					n.gameObject = g;
					g.components.Add(n);
					map[c] = n;
				}
			foreach (var ch in st.children) CloneTree(ch.gameObject, t, map);
			return g;
		}

		// Unity's serializer: public or [SerializeField] fields of serializable types; built-in types keep all their state.
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, FieldInfo[]> _fields = new Dictionary<Type, FieldInfo[]>();
		static bool BuiltIn(Type t) { return t.Assembly == typeof(Object).Assembly; }
		static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }
		static bool Custom(Type t) {
			return t.IsClass && !t.IsAbstract && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false)
				&& !typeof(Object).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly && !(t.Namespace ?? "").StartsWith("System");
		}
		static bool Ser(Type t, bool elem = false) {
			if (t.IsArray) return !elem && t.GetArrayRank() == 1 && Ser(t.GetElementType(), true);
			if (IsList(t)) return !elem && Ser(t.GetGenericArguments()[0], true);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || Custom(t)
				|| t.IsValueType && (BuiltIn(t) || t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType);
		}
		static FieldInfo[] Fields(Type t) {
			if (_fields.TryGetValue(t, out var fs)) return fs;
			var list = new List<FieldInfo>();
			for (var b = t; b != null && b != typeof(object) && b != typeof(Object) && b != typeof(Component) && b != typeof(Behaviour) && b != typeof(MonoBehaviour); b = b.BaseType)
				foreach (var f in b.GetFields(All))
					if (BuiltIn(t) || (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && Ser(f.FieldType)) list.Add(f);
			return _fields[t] = list.ToArray();
		}
		internal static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth) {
			foreach (var f in Fields(dst.GetType())) f.SetValue(dst, Copy(f.GetValue(src), f.FieldType, map, depth));
		}
		static object Copy(object v, Type t, Dictionary<object, object> map, int depth) {
			if (typeof(Object).IsAssignableFrom(t)) return v != null && map.TryGetValue(v, out var m) ? m : v;
			if (t == typeof(string)) return v ?? "";
			if (t.IsArray) {
				Type e = t.GetElementType();
				var s = v as Array;
				var a = Array.CreateInstance(e, s == null ? 0 : s.Length);
				for (int i = 0; i < a.Length; i++) a.SetValue(Copy(s.GetValue(i), e, map, depth), i);
				return a;
			}
			if (IsList(t)) {
				Type e = t.GetGenericArguments()[0];
				var l = (IList)Activator.CreateInstance(t);
				if (v != null) foreach (var x in (IList)v) l.Add(Copy(x, e, map, depth));
				return l;
			}
			if (Custom(t)) {
				if (depth >= 7) return null;
				var n = Activator.CreateInstance(t, true);
				CopyFields(v ?? n, n, map, depth + 1);
				return n;
			}
			return v;
		}
		static object Deep(object v, Dictionary<object, object> map) {
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (map.TryGetValue(v, out var m)) return m;
			if (v is Object) return v;
			Type t = v.GetType();
			object r;
			if (v is Array a) {
				var n = (Array)a.Clone();
				map[v] = r = n;
				for (int i = 0; i < n.Length; i++) n.SetValue(Deep(a.GetValue(i), map), i);
			} else if (v is IDictionary d) {
				var n = (IDictionary)Activator.CreateInstance(t);
				map[v] = r = n;
				foreach (DictionaryEntry e in d) n.Add(Deep(e.Key, map), Deep(e.Value, map));
			} else if (v is IList l) {
				var n = (IList)Activator.CreateInstance(t);
				map[v] = r = n;
				foreach (var x in l) n.Add(Deep(x, map));
			} else if (BuiltIn(t)) {
				map[v] = r = RuntimeHelpers.GetUninitializedObject(t);
				foreach (var f in Fields(t)) f.SetValue(r, Deep(f.GetValue(v), map));
			} else r = v;
			return r;
		}
	}
}
