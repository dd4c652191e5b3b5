// Stand-in for UnityEngine.Physics: each fixed step moves rigidbodies, then sends trigger and collision messages
// for overlapping colliders (in the x-y plane; a pair needs a rigidbody, and a trigger for trigger messages) whose layers
// meet in the layer collision matrix, the project settings' ProjectSettings/LayerCollisionMatrix.txt beside the Assets
// folder: a line "layer: layers" names the only layers that layer meets; a layer without a line meets every layer.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Simulate runs once per fixed step. It integrates each active rigidbody, then tests every
	/// enabled collider pair once. Touching pairs are kept by instance-ID key, so the next step can
	/// choose Enter, Stay or Exit.
	/// </summary>
	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static readonly Dictionary<long, Collider[]> contacts = new Dictionary<long, Collider[]>();
		static Dictionary<int, List<int>> matrix;

		internal static void Reset()
		{
			contacts.Clear();
			matrix = null;
		}

		static bool Meet(int a, int b)
		{
			if (matrix == null) {
				matrix = new Dictionary<int, List<int>>();
				string file = Path.Combine(Engine.AssetsFolder ?? "", "..", "..", "ProjectSettings", "LayerCollisionMatrix.txt");
				foreach (string line in File.Exists(file) ? File.ReadAllLines(file) : new string[0]) {
					string[] parts = line.Split('#')[0].Split(':');
					if (parts.Length < 2) continue;
					matrix[int.Parse(parts[0])] = new List<string>(parts[1].Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries)).ConvertAll(int.Parse);
				}
			}
			return (!matrix.ContainsKey(a) || matrix[a].Contains(b)) && (!matrix.ContainsKey(b) || matrix[b].Contains(a));
		}

		internal static void Simulate(List<GameObject> objects, float deltaTime)
		{
			List<Collider> colliders = new List<Collider>();
			foreach (GameObject go in objects) {
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Rigidbody body in go.GetComponents<Rigidbody>()) body.Integrate(deltaTime);
				foreach (Collider c in go.GetComponents<Collider>()) {
					if (c.enabled) colliders.Add(c);
				}
			}
			Dictionary<long, Collider[]> touching = new Dictionary<long, Collider[]>();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders[i], b = colliders[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if (((object)ra == null && (object)rb == null) || (object)ra == (object)rb || !Meet(a.gameObject.layer, b.gameObject.layer)) continue;
					if (!Overlaps(a.WorldBounds(), b.WorldBounds())) continue;
					long key = Key(a, b);
					touching[key] = new Collider[] { a, b };
					// Unlike Unity, touching bodies are never pushed apart, and collision messages
					// go out even when no rigidbody in the pair is non-kinematic.
					Send(a, b, contacts.ContainsKey(key) ? "Stay" : "Enter");
				}
			}
			foreach (KeyValuePair<long, Collider[]> pair in contacts) {
				if (touching.ContainsKey(pair.Key)) continue;
				Collider a = pair.Value[0], b = pair.Value[1];
				if (a && b && a.enabled && b.enabled && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy) Send(a, b, "Exit");
			}
			contacts.Clear();
			foreach (KeyValuePair<long, Collider[]> pair in touching) contacts[pair.Key] = pair.Value;
		}

		static long Key(Collider a, Collider b)
		{
			int x = a.GetInstanceID(), y = b.GetInstanceID();
			return x < y ? ((long)x << 32) | (uint)y : ((long)y << 32) | (uint)x;
		}

		static bool Overlaps(Rect a, Rect b)
		{
			return a.xMin <= b.xMax && b.xMin <= a.xMax && a.yMin <= b.yMax && b.yMin <= a.yMax;
		}

		static void Send(Collider a, Collider b, string phase)
		{
			if (a.isTrigger || b.isTrigger) {
				Deliver(a, "OnTrigger" + phase, b);
				Deliver(b, "OnTrigger" + phase, a);
			} else {
				Collision toA = new Collision();
				toA.other = b;
				Collision toB = new Collision();
				toB.other = a;
				Deliver(a, "OnCollision" + phase, toA);
				Deliver(b, "OnCollision" + phase, toB);
			}
		}

		static void Deliver(Collider target, string message, object value)
		{
			if (!target) return;
			target.gameObject.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
			Rigidbody body = target.attachedRigidbody;
			if (body != null && (object)body.gameObject != (object)target.gameObject) body.gameObject.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
		}
	}
}
