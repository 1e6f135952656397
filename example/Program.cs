// The start: builds the scene, then plays the lines of standard input and prints a status line
// after each. "N AXIS1 AXIS2" holds paddle one's and paddle two's axes for N frames; "accept"
// releases the Accept button on one frame. Log lines and sounds go to standard error.
using System;
using System.Globalization;

static class Program {
	static void Main() {
		ScoreManager game = Scene.Build();
		bool running = true;
		string line;
		while(running && (line = Console.ReadLine()) != null){
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			int frames;
			float axis1, axis2;
			if(words.Length == 1 && words[0] == "accept")
				running = Scene.Accept();
			else if(words.Length == 3 && int.TryParse(words[0], out frames)
					&& float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out axis1)
					&& float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out axis2))
				running = Scene.Play(frames, axis1, axis2);
			else{
				Console.WriteLine("? 'N AXIS1 AXIS2' or 'accept'");
				continue;
			}
			Console.WriteLine(Scene.Status(game));
		}
	}
}
