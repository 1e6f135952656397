// Stands in for the engine's own part: the scene's objects, the scheduled calls and the frame loop.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public static class Engine {
		internal class Call {
			public MonoBehaviour target;
			public string method;
			public float due, rate;
		}

		public const float Step = 1f / 60;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Call> invokes = new List<Call>();
		internal static bool quit;
		static int frame;

		/// <summary>Empties the scene and sets the clock, input and random numbers as a fresh program has them.</summary>
		public static void Reset() {
			objects.Clear();
			invokes.Clear();
			Physics2D.Reset();
			Input.axes.Clear();
			Input.released.Clear();
			Random.source = new System.Random(0);
			quit = false;
			frame = 0;
		}

		/// <summary>Plays one frame: physics, then Awake, Start, Update and the calls that are due.
		/// False once Application.Quit was called.</summary>
		public static bool Frame() {
			Time.deltaTime = Step;
			Time.time = frame++ * Step;
			Physics2D.Simulate(Step);
			List<MonoBehaviour> scripts = objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
			foreach(MonoBehaviour s in scripts)
				if(!s.awoken && s.gameObject.activeInHierarchy){
					s.awoken = true;
					s.Send("Awake");
				}
			foreach(MonoBehaviour s in scripts)
				if(s.awoken && !s.started && s.gameObject.activeInHierarchy){
					s.started = true;
					s.Send("Start");
				}
			foreach(MonoBehaviour s in scripts)
				if(s.started && s.gameObject.activeInHierarchy)
					s.Send("Update");
			foreach(Call call in invokes.Where(c => c.due <= Time.time).ToList()){
				if(!invokes.Contains(call))
					continue; // cancelled by an earlier call
				if(call.rate > 0)
					call.due += call.rate;
				else
					invokes.Remove(call);
				call.target.Send(call.method);
			}
			Input.released.Clear();
			return !quit;
		}
	}
}
