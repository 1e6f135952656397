// Stands in for the engine: 2D bodies, circle colliders and the area query.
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
