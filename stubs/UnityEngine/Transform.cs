// Stand-in for the Unity engine: Transform (hierarchy composing position, rotation and scale).
using System.Collections.Generic;
namespace UnityEngine {
	public class Transform : Component {
		internal Vector3 _pos, _scale = Vector3.one;
		internal Quaternion _rot = Quaternion.identity;
		internal Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get { return _pos; } set { _pos = value; } }
		public Vector3 localScale { get { return _scale; } set { _scale = value; } }
		public Vector3 localEulerAngles { get { return _rot.eulerAngles; } set { _rot = Quaternion.Euler(value); } }
		bool root { get { return (object)_parent == null; } }
		public Vector3 position { get { return root ? _pos : _parent.TransformPoint(_pos); } set { _pos = root ? value : _parent.InverseTransformPoint(value); } }
		public Quaternion rotation { get { return root ? _rot : _parent.rotation * _rot; } set { _rot = root ? value : Quaternion.Inverse(_parent.rotation) * value; } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		/// <summary>
		/// Scales multiply axis by axis with rotation ignored, so under a rotated, unevenly scaled
		/// parent this differs from Unity's lossyScale, which accounts for rotation.
		/// </summary>
		public Vector3 lossyScale { get { return root ? _scale : Vector3.Scale(_parent.lossyScale, _scale); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 TransformPoint(Vector3 p) {
			p = _pos + _rot * Vector3.Scale(_scale, p);
			return root ? p : _parent.TransformPoint(p);
		}
		public Vector3 InverseTransformPoint(Vector3 p) {
			p = Quaternion.Inverse(_rot) * ((root ? p : _parent.InverseTransformPoint(p)) - _pos);
			return new Vector3(p.x / _scale.x, p.y / _scale.y, p.z / _scale.z);
		}
		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
		public void Translate(Vector3 translation, Space relativeTo = Space.Self) { position += relativeTo == Space.World ? translation : TransformDirection(translation); }
		public void Rotate(Vector3 eulerAngles, Space relativeTo = Space.Self) {
			var q = Quaternion.Euler(eulerAngles);
			if (relativeTo == Space.Self) _rot = _rot * q;
			else rotation = q * rotation;
		}
		public Transform parent {
			get { return _parent; }
			set {
				bool was = gameObject.activeInHierarchy;
				Vector3 pos = position, scale = lossyScale;
				Quaternion rot = rotation;
				if (!root) _parent.children.Remove(this);
				_parent = value ? value : null;
				if (!root) _parent.children.Add(this);
				position = pos;
				rotation = rot;
				if (root) _scale = scale;
				else { var s = _parent.lossyScale; _scale = new Vector3(scale.x / s.x, scale.y / s.y, scale.z / s.z); }
				if (was != gameObject.activeInHierarchy) Engine.ActiveChanged(gameObject);
			}
		}
		/// <summary>
		/// A bad index throws the list's ArgumentOutOfRangeException here, where Unity throws its
		/// own child-out-of-bounds exception.
		/// </summary>
		public Transform GetChild(int index) { return children[index]; }
	}
}
