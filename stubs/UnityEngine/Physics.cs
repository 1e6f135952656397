// Stands in for the engine: 2D bodies, circle colliders, the area query and the physics step.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Rigidbody2D : Component {
		public Vector2 velocity;
	}

	public class Collider2D : Component {
		public bool isTrigger;
	}

	public class CircleCollider2D : Collider2D {
		public float radius = .5f;
	}

	public class Collision2D {
		public Collider2D collider;
	}

	public static class Physics2D {
		static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
		static HashSet<(CircleCollider2D, CircleCollider2D)> contacts = new HashSet<(CircleCollider2D, CircleCollider2D)>();

		internal static void Reset() {
			ignored.Clear();
			contacts.Clear();
		}

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) {
			if(ignore)
				ignored.Add(Pair(layer1, layer2));
			else
				ignored.Remove(Pair(layer1, layer2));
		}

		static (int, int) Pair(int layer1, int layer2) {
			return (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
		}

		/// <summary>Moves each body by its velocity, then sends the trigger and collision messages of its
		/// circle against every other collider whose layer collides with its own; solid contacts bounce.</summary>
		internal static void Simulate(float step) {
			var touching = new HashSet<(CircleCollider2D, CircleCollider2D)>();
			foreach(Rigidbody2D body in Engine.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody2D>()).Where(b => b != null).ToList()){
				Vector3 p = body.transform.position;
				body.transform.position = new Vector3(p.x + body.velocity.x * step, p.y + body.velocity.y * step, p.z);
				CircleCollider2D own = body.GetComponent<CircleCollider2D>();
				foreach(CircleCollider2D other in Circles()){
					if(other.gameObject == body.gameObject || ignored.Contains(Pair(own.gameObject.layer, other.gameObject.layer)))
						continue;
					Vector2 from = other.transform.position, at = own.transform.position;
					Vector2 normal = new Vector2(at.x - from.x, at.y - from.y);
					if(normal.magnitude >= own.radius + other.radius)
						continue;
					touching.Add((own, other));
					if(contacts.Contains((own, other)))
						continue;
					if(own.isTrigger || other.isTrigger){
						Send("OnTriggerEnter2D", own, other, other, own);
						continue;
					}
					normal.Normalize();
					float along = body.velocity.x * normal.x + body.velocity.y * normal.y;
					if(along < 0)
						body.velocity = new Vector2(body.velocity.x - 2 * along * normal.x, body.velocity.y - 2 * along * normal.y);
					Send("OnCollisionEnter2D", own, other, new Collision2D { collider = other }, new Collision2D { collider = own });
				}
			}
			foreach(var (own, other) in contacts)
				if(!touching.Contains((own, other)) && (own.isTrigger || other.isTrigger) && own.gameObject.activeInHierarchy && other.gameObject.activeInHierarchy)
					Send("OnTriggerExit2D", own, other, other, own);
			contacts = touching;
		}

		/// <summary>Sends the message to every script on both objects, each with its own argument.</summary>
		static void Send(string message, Collider2D first, Collider2D second, object forFirst, object forSecond) {
			foreach(MonoBehaviour s in first.gameObject.components.OfType<MonoBehaviour>().ToList())
				s.Send(message, forFirst);
			foreach(MonoBehaviour s in second.gameObject.components.OfType<MonoBehaviour>().ToList())
				s.Send(message, forSecond);
		}

		internal static IEnumerable<CircleCollider2D> Circles() {
			return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<CircleCollider2D>()).ToList();
		}

		/// <summary>A collider on a layer in the mask whose circle overlaps the box with corners a and b, else null.</summary>
		public static Collider2D OverlapArea(Vector2 a, Vector2 b, int layerMask) {
			foreach(CircleCollider2D circle in Circles()){
				if((layerMask & (1 << circle.gameObject.layer)) == 0)
					continue;
				Vector2 c = circle.transform.position;
				float dx = c.x - Math.Clamp(c.x, Math.Min(a.x, b.x), Math.Max(a.x, b.x));
				float dy = c.y - Math.Clamp(c.y, Math.Min(a.y, b.y), Math.Max(a.y, b.y));
				if(dx * dx + dy * dy <= circle.radius * circle.radius)
					return circle;
			}
			return null;
		}
	}
}
