// Stand-in for the Unity engine (UnityEngine): colliders, rigidbodies, audio sources and particle systems.
using System;

namespace UnityEngine {

	public class Collider : Component {
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public bool enabled = true;

		/// <summary>
		/// A flat box test on x and y only, ignoring z, rotation and scale, unlike the shapes
		/// Unity's physics tests.
		/// </summary>
		internal bool Overlaps(Collider other) {
			Vector3 a = transform.position + center, b = other.transform.position + other.center;
			return Math.Abs(a.x - b.x) * 2 < size.x + other.size.x && Math.Abs(a.y - b.y) * 2 < size.y + other.size.y;
		}
	}

	public class Rigidbody : Component { }

	public class AudioClip : Object { }

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float pitch = 1f;
		bool pending;

		public void Play() {
			pending = true;
		}

		internal void Sound() {
			if (!pending) return;
			pending = false;
			Console.WriteLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, "sound {0} pitch {1:0.00}", clip != null ? clip.name : name, pitch));
		}
	}

	public class ParticleSystem : Component {
		public float duration = 1f;
		double startedAt = double.NegativeInfinity;

		public void Play() {
			startedAt = Host.now;
		}

		public bool IsAlive(bool withChildren) {
			return Host.now - startedAt < duration;
		}
	}
}
