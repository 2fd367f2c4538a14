// Stand-in for the Unity engine: plain 2D bodies and box triggers, one step a frame. No
// collisions are solved; overlapping boxes only send trigger messages.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		public Vector2 offset;
		public bool isTrigger;
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float mass = 1, gravityScale = 1, drag;
		public bool isKinematic;
		internal Vector2 force;
		public void AddForce(Vector2 f) => force += f;
	}

	internal static class Physics2D
	{
		static Dictionary<(BoxCollider2D, BoxCollider2D), bool> contacts = new Dictionary<(BoxCollider2D, BoxCollider2D), bool>(new PairComparer());

		class PairComparer : IEqualityComparer<(BoxCollider2D, BoxCollider2D)>
		{
			public bool Equals((BoxCollider2D, BoxCollider2D) a, (BoxCollider2D, BoxCollider2D) b) =>
				ReferenceEquals(a.Item1, b.Item1) && ReferenceEquals(a.Item2, b.Item2);
			public int GetHashCode((BoxCollider2D, BoxCollider2D) p) =>
				System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(p.Item1) * 31 + System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(p.Item2);
		}

		static Rigidbody2D Body(Transform t) => t == null ? null : t.gameObject.GetComponent<Rigidbody2D>() ?? Body(t.parent);

		internal static void Step()
		{
			float dt = Time.fixedDeltaTime;
			List<GameObject> live = Engine.objects.Where(o => !o.destroyed && o.activeInHierarchy).ToList();
			foreach (Rigidbody2D rb in live.SelectMany(o => o.components.OfType<Rigidbody2D>()))
			{
				if (!rb.isKinematic)
				{
					rb.velocity += (new Vector2(0, -9.81f * rb.gravityScale) + rb.force * (1f / rb.mass)) * dt;
					rb.velocity = rb.velocity * (1f / (1f + rb.drag * dt));
				}
				rb.force = new Vector2(0, 0);
				rb.transform.position += (Vector3)(rb.velocity * dt);
			}

			var boxes = live.SelectMany(o => o.components.OfType<BoxCollider2D>()).Where(c => c.enabled)
				.Select(c => (c, body: Body(c.transform), centre: c.transform.TransformPoint(c.offset), size: Vector3.Scale(c.size, c.transform.lossyScale))).ToList();
			var now = new Dictionary<(BoxCollider2D, BoxCollider2D), bool>(new PairComparer());
			for (int i = 0; i < boxes.Count; i++)
				for (int j = i + 1; j < boxes.Count; j++)
				{
					var a = boxes[i]; var b = boxes[j];
					if (!a.c.isTrigger && !b.c.isTrigger) continue;
					if (a.body == null && b.body == null || ReferenceEquals(a.body, b.body)) continue;
					// Boxes are compared as axis-aligned rectangles here, so rotation is ignored;
					// Unity's BoxCollider2D turns with its transform.
					if (System.Math.Abs(a.centre.x - b.centre.x) * 2 < System.Math.Abs(a.size.x) + System.Math.Abs(b.size.x)
						&& System.Math.Abs(a.centre.y - b.centre.y) * 2 < System.Math.Abs(a.size.y) + System.Math.Abs(b.size.y))
						now[(a.c, b.c)] = true;
				}
			var messages = new List<(string, BoxCollider2D, BoxCollider2D)>();
			foreach (var pair in now.Keys) messages.Add((contacts.ContainsKey(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D", pair.Item1, pair.Item2));
			foreach (var pair in contacts.Keys.Where(p => !now.ContainsKey(p))) messages.Add(("OnTriggerExit2D", pair.Item1, pair.Item2));
			contacts = now;
			foreach (var (message, a, b) in messages)
			{
				Tell(a, message, b);
				Tell(b, message, a);
			}
		}

		static void Tell(BoxCollider2D to, string message, BoxCollider2D other)
		{
			if (to.gameObject.destroyed) return;
			foreach (MonoBehaviour b in to.gameObject.components.OfType<MonoBehaviour>().ToList().Where(b => b.awoken))
				Engine.Send(b, message, other);
		}
	}
}
