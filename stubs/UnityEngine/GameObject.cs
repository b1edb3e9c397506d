// Stand-in for UnityEngine.GameObject: every object of the world, its components and its active state.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject> ();
		internal List<Component> components = new List<Component> ();

		public bool activeSelf { get; private set; }

		public GameObject (string name)
		{
			this.name = name;
			activeSelf = true;
			AddComponent (typeof (Transform));
			all.Add (this);
		}

		public Transform transform { get { return (Transform)components [0]; } }

		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive (bool value)
		{
			// Only the flag changes; Unity also calls OnEnable or OnDisable.
			activeSelf = value;
		}

		public Component AddComponent (Type type)
		{
			Component c = (Component)Activator.CreateInstance (type);
			c.gameObject = this;
			components.Add (c);
			return c;
		}

		public T AddComponent<T> () where T : Component
		{
			return (T)AddComponent (typeof (T));
		}

		public T GetComponent<T> ()
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T GetComponentInChildren<T> ()
		{
			return GetComponentsInChildren<T> ().FirstOrDefault ();
		}

		public T[] GetComponentsInChildren<T> (bool includeInactive = false)
		{
			if (!includeInactive && !activeInHierarchy)
				return new T[0];
			return components.OfType<T> ().Concat (transform.Cast<Transform> ().SelectMany (c => c.gameObject.GetComponentsInChildren<T> (includeInactive))).ToArray ();
		}

		public static GameObject Find (string name)
		{
			return all.FirstOrDefault (g => g.activeInHierarchy && g.name == name);
		}

		public void SendMessage (string methodName)
		{
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour> ().ToArray ())
				Engine.Call (b, methodName);
		}
	}
}
