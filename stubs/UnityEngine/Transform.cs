// Stand-in for UnityEngine.Transform: a world position and rotation, and the hierarchy.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		/// <summary>
		/// A plain world position: unlike Unity, moving a parent never moves its children.
		/// </summary>
		public Vector3 position;
		public Quaternion rotation;
		private Transform _parent;
		private List<Transform> _children = new List<Transform> ();

		public Transform parent {
			get { return _parent; }
			set {
				if (!ReferenceEquals (_parent, null))
					_parent._children.Remove (this);
				_parent = value;
				if (!ReferenceEquals (value, null))
					value._children.Add (this);
			}
		}

		public int childCount { get { return _children.Count; } }

		public Transform GetChild (int index)
		{
			return _children [index];
		}

		public Transform FindChild (string name)
		{
			return _children.Find (c => c.name == name);
		}

		public IEnumerator GetEnumerator ()
		{
			return _children.ToArray ().GetEnumerator ();
		}
	}
}
