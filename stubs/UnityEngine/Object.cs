// Stand-in for UnityEngine.Object: a destroyed object equals null and is false, as in Unity.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		private string _name;
		internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		static bool Alive (Object o)
		{
			return !ReferenceEquals (o, null) && !o.destroyed;
		}

		public static bool operator == (Object a, Object b)
		{
			return Alive (a) || Alive (b) ? ReferenceEquals (a, b) : true;
		}

		public static bool operator != (Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool (Object o)
		{
			return Alive (o);
		}

		public override bool Equals (object o)
		{
			return ReferenceEquals (this, o);
		}

		public override int GetHashCode ()
		{
			return base.GetHashCode ();
		}

		public override string ToString ()
		{
			return name + " (" + GetType ().Name + ")";
		}

		public static void Destroy (Object o)
		{
			// Destroy acts at once here, while Unity defers it to the end of the current frame.
			DestroyImmediate (o);
		}

		public static void DestroyImmediate (Object o)
		{
			if (!Alive (o))
				return;
			GameObject go = o as GameObject;
			if (go == null) {
				Component c = (Component)o;
				c.gameObject.components.Remove (c);
				Kill (c);
				return;
			}
			foreach (Transform child in go.transform)
				DestroyImmediate (child.gameObject);
			go.transform.parent = null;
			go.destroyed = true;
			GameObject.all.Remove (go);
			foreach (Component c in go.components.ToArray ())
				Kill (c);
		}

		static void Kill (Component c)
		{
			c.destroyed = true;
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && b.awake)
				Engine.Call (b, "OnDestroy");
		}

		// A prefab here is an inactive object outside the scenes: its clone comes out active, as from an asset.
		public static GameObject Instantiate (GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object> ();
			GameObject copy = Clone (original, map);
			copy.SetActive (true);
			foreach (Component c in map.Values.OfType<MonoBehaviour> ())
				for (System.Type t = c.GetType (); t != typeof (MonoBehaviour); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.GetValue (c) is Object v && map.ContainsKey (v))
							f.SetValue (c, map [v]);
			return copy;
		}

		static GameObject Clone (GameObject original, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject (original.name);
			copy.SetActive (original.activeSelf);
			copy.transform.position = original.transform.position;
			copy.transform.rotation = original.transform.rotation;
			map [original] = copy;
			map [original.transform] = copy.transform;
			foreach (Component c in original.components.Skip (1)) {
				// MemberwiseClone copies every field, private and non-serialized ones too, whereas
				// Unity copies only serialized fields.
				Component clone = (Component)c.MemberwiseClone ();
				clone.gameObject = copy;
				// Clones wait for the next Engine.Frame for Awake, whereas Unity calls Awake
				// inside Instantiate.
				if (clone is MonoBehaviour b)
					b.awake = b.started = false;
				copy.components.Add (clone);
				map [c] = clone;
			}
			foreach (Transform child in original.transform)
				Clone (child.gameObject, map).transform.parent = copy.transform;
			return copy;
		}

		public static T FindObjectOfType<T> () where T : Object
		{
			return FindObjectsOfType<T> ().FirstOrDefault ();
		}

		public static T[] FindObjectsOfType<T> () where T : Object
		{
			return GameObject.all.Where (g => g.activeInHierarchy).SelectMany (g => g.components).OfType<T> ().ToArray ();
		}
	}
}
