// Stands in for the engine's own part: the scene's objects and the scheduled calls.
using System.Collections.Generic;

namespace UnityEngine {
	public static class Engine {
		internal class Call {
			public MonoBehaviour target;
			public string method;
			public float due, rate;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Call> invokes = new List<Call>();
		internal static bool quit;
	}
}
