// Stand-in for UnityEngine's Rigidbody, Collider, Camera and AudioSource: no physics engine, renderer or sound.
using System;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionZ = 8 }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public RigidbodyConstraints constraints;
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class Camera : Behaviour
	{
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying;

		public void Play ()
		{
			// Stays true; in Unity it turns false when the clip ends.
			isPlaying = true;
		}
	}
}
