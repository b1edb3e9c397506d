// Stand-in for what Unity itself does each frame: the host calls Frame, and Reset between tests.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public float resumeAt;
		}

		static List<Routine> _routines = new List<Routine> ();

		public static void Frame (float seconds = 0.02f)
		{
			Time.unscaledDeltaTime = seconds;
			Time.unscaledTime += seconds;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour b in Behaviours ().Where (b => !b.awake)) {
				b.awake = true;
				Call (b, "Awake");
				// OnEnable follows Awake here even when the behaviour is disabled, whereas Unity
				// calls it only for enabled ones.
				if (b)
					Call (b, "OnEnable");
			}
			foreach (MonoBehaviour b in Behaviours ().Where (b => b.awake && !b.started && b.enabled)) {
				b.started = true;
				Call (b, "Start");
			}
			foreach (MonoBehaviour b in Behaviours ().Where (b => b.started && b.enabled))
				Call (b, "Update");
			foreach (Routine r in _routines.ToArray ())
				if (Time.time >= r.resumeAt)
					Step (r);
			foreach (Rigidbody body in GameObject.all.Where (g => g.activeInHierarchy).Select (g => g.GetComponent<Rigidbody> ()).Where (r => r)) {
				Vector3 move = body.velocity * Time.deltaTime;
				if ((body.constraints & RigidbodyConstraints.FreezePositionX) == 0)
					body.transform.position.x += move.x;
				// Y always moves: FreezePositionY is ignored and no gravity or collision acts
				// here, unlike Unity's physics.
				body.transform.position.y += move.y;
				if ((body.constraints & RigidbodyConstraints.FreezePositionZ) == 0)
					body.transform.position.z += move.z;
			}
		}

		// Behaviours of active objects, those destroyed meanwhile left out.
		static IEnumerable<MonoBehaviour> Behaviours ()
		{
			return GameObject.all.Where (g => g.activeInHierarchy).SelectMany (g => g.components).OfType<MonoBehaviour> ().ToArray ().Where (b => b);
		}

		public static void Reset ()
		{
			foreach (GameObject g in GameObject.all)
				foreach (Object o in g.components.Append<Object> (g))
					o.destroyed = true;
			GameObject.all.Clear ();
			_routines.Clear ();
			PlayerPrefs.DeleteAll ();
			Time.time = Time.unscaledTime = 0f;
			Time.timeScale = 1f;
			Application.loadedLevelName = null;
		}

		internal static void Call (MonoBehaviour b, string method)
		{
			MethodInfo m = b.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, System.Type.EmptyTypes);
			if (m != null)
				m.Invoke (b, null);
		}

		internal static void StartCoroutine (MonoBehaviour owner, IEnumerator steps)
		{
			Routine r = new Routine { owner = owner, steps = steps };
			_routines.Add (r);
			Step (r);
		}

		static void Step (Routine r)
		{
			// Unlike in Unity, deactivating the owner's object does not stop its routine here.
			if (!r.owner || !r.steps.MoveNext ()) {
				_routines.Remove (r);
				return;
			}
			WaitForSeconds wait = r.steps.Current as WaitForSeconds;
			r.resumeAt = wait == null ? 0f : Time.time + wait.seconds;
		}
	}
}
