// Stands in for the engine: the clock, input, log, sprites, sounds and resources. Screen and
// speaker members only hold their values; sounds and log lines are written to standard error.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public static class Time {
		public static float time, deltaTime; // set by the frame loop
	}

	public static class Input {
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>(); // set by the host
		public static readonly HashSet<string> released = new HashSet<string>(); // buttons released this frame, set by the host

		public static float GetAxis(string axisName) {
			float value;
			return axes.TryGetValue(axisName, out value) ? value : 0;
		}

		public static bool GetButtonUp(string buttonName) {
			return released.Contains(buttonName);
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.Error.WriteLine(message);
		}
	}

	public static class Application {
		public static void Quit() {
			Engine.quit = true;
		}
	}

	public static class Resources {
		/// <summary>One asset a file of Resources/path beside the program, in name order, named after its file.</summary>
		public static T[] LoadAll<T>(string path) where T : Object, new() {
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if(!Directory.Exists(folder))
				return new T[0];
			return Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal)
				.Select(f => new T { name = Path.GetFileNameWithoutExtension(f) }).ToArray();
		}
	}

	public struct Material {
		public Color color;
	}

	public class Renderer : Component {
		public Material material = new Material { color = Color.white };
		public bool enabled = true;
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public string sortingLayerName = "Default";
	}

	public class Sprite : Object {
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Component {
		public void PlayOneShot(AudioClip clip, float volumeScale) {
			Console.Error.WriteLine("sound " + (clip == null ? "none" : clip.name) + " " + volumeScale);
		}
	}
}
