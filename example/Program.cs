// The host: starts a scene, then reads one command a line (jump, fire, wait S, or a button's name), runs frames
// and prints a status after each. Quit or the end of input ends it.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Host {
	/// <summary>
	/// Each frame advances the game by this step, so wait rounds its seconds to whole sixtieths.
	/// </summary>
	public const float FrameTime = 1 / 60f;

	public static void Start(string scene) {
		Scenes.Register();
		Engine.Load(scene);
	}

	static void Main(string[] args) {
		// Saved ints go to a file in the user's home folder, so they outlast the run.
		PlayerPrefs.path = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile), ".catrunner-prefs");
		Start(args.Length > 0 ? args[0] : "Story");
		System.Console.WriteLine(Status());
		// quit is checked before reading, so a command that quits ends the run at once.
		for(string line; !Engine.quit && (line = System.Console.ReadLine()) != null;)
			System.Console.WriteLine(Do(line.Trim()));
	}

	static IEnumerable<Button> Buttons() => Engine.Objects.Select(g => g.GetComponent<Button>()).Where(b => b != null);

	// A key is pressed, or a button clicked, in the next frame, which runs.
	public static string Do(string command) {
		// words serves wait S only, which runs the nearest whole number of frames to S·60: wait
		// 0.5 loops while i < 29.5, giving 30 frames; 0 or less runs none, and a quit stops it
		// early.
		var words = command.Split(' ');
		// A button is matched by the whole name of its object among running objects, and the first
		// match wins.
		var button = Buttons().FirstOrDefault(b => b.gameObject.name == command);
		if(command == "jump" || command == "fire") {
			// Press fills the next frame's input, which this single frame then reads.
			Engine.Press(command == "jump" ? "Jump" : "Submit");
			Engine.Frame(FrameTime);
		}
		else if(words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], out var seconds))
			for(int i = 0; i < seconds / FrameTime - 0.5f && !Engine.quit; i++)
				Engine.Frame(FrameTime);
		else if(button != null)
			Engine.Frame(FrameTime, button.onClick);
		else
			return "commands: jump, fire, wait S, or a button: " + string.Join(", ", Buttons().Select(b => b.gameObject.name));
		return Status();
	}

	public static string Status() {
		var s = $"[{Engine.scene}] speed {Time.timeScale:0.00}";
		foreach(var g in Engine.Objects.Select(o => o.GetComponent<Graphic>()).Where(g => g != null))
			s += $" | {g.gameObject.name}: " + (g is Text t ? t.text : $"{(g as Image).sprite?.name} {g.color.r:0.00}");
		var k = Object.FindObjectOfType<KucingController>();
		if(k == null)
			return s;
		var p = k.transform.position;
		var a = k.GetComponent<Animator>().parameters;
		// The lane is 1 above y 1, the lanes being at 0 and 2; ammo reads 0 until it is set, and a
		// death parameter reads dead even when it is false.
		s += $" | cat x {p.x:0.0} y {p.y:0.0} lane {(p.y > 1 ? 1 : 0)} ammo {a.GetValueOrDefault("ammoCount", 0)} {(a.ContainsKey("death") ? "dead" : "running")} | ahead:";
		foreach(var c in Engine.Objects.Where(o => o.transform.parent == null && o != k.gameObject).Select(o => o.GetComponent<Collider2D>()).Where(c => c != null))
			s += $" {c.gameObject.name}{(c.enabled ? "" : " (down)")} {c.transform.position.x - p.x:+0.0;-0.0}/{c.transform.position.y:0}";
		return s + " | game over " + (k.gameOverScreen.activeSelf ? "open" : "closed");
	}
}
