// The engine's part: builds the scene, runs frames, reads keys from standard input, prints the
// labels and acts as the Kongregate web page.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

public static class Program {

	/// <summary>
	/// A null parent leaves the object at the scene root. Any component, a Transform included,
	/// stands for its object's transform.
	/// </summary>
	static GameObject Make(string name, Component parent = null) {
		var obj = new GameObject(name);
		obj.transform.parent = parent?.transform;
		return obj;
	}

	static AIPlayer Computer(string name) {
		var player = Make(name).AddComponent<AIPlayer>();
		// The stub Animator only reports the state name it is given here.
		player.gameObject.AddComponent<Animator>().state = "Base Layer.idle";
		player.gameObject.AddComponent<PlayerAnimator>();
		return player;
	}

	public static GameController BuildScene() {
		Engine.Clear();

		var log = Make("Log").AddComponent<MessageLog>();
		log.prefab = Make("Message").AddComponent<Message>();
		log.prefab.gameObject.isPrefab = true;
		log.prefab.duration = 4;
		log.prefab.step = new Vector3(0, 30, 0);
		log.prefab.offset = new Vector3(0, -30, 0);

		var keypad = Make("Keypad").AddComponent<Keypad>();
		// Eleven buttons in child order: depth 0 is Enough, and depths 1 to 10 are Fingers1 to
		// Fingers10.
		foreach (var depth in Enumerable.Range(0, 11)) {
			var button = Make(depth > 0 ? "Fingers" + depth : "Enough", keypad);
			button.AddComponent<UIWidget>().depth = depth;
			button.AddComponent<UIButton>();
		}

		var you = Make("You").AddComponent<LocalPlayer>();
		you.message = log;
		you.keypad = keypad;
		// Main and the tests take players[0] as the local player.
		var players = new Player[] { you, Computer("Computer 1"), Computer("Computer 2") };

		var board = Make("Points").AddComponent<PointsBoard>();
		foreach (var player in players) {
			player.displayName = player.name;
			// Each score label sits under a row named after its player, and Main prints it that
			// way, for example "You Score: 00".
			Make("Score", Make(player.name, board).transform).AddComponent<UILabel>();
		}

		var stats = Make("Stats").AddComponent<StatsBoard>();
		stats.winsLabel = Make("Wins", stats.transform).AddComponent<UILabel>();
		stats.scoreLabel = Make("Score", stats.transform).AddComponent<UILabel>();
		Make("Kongregate").AddComponent<KongregateApi>();

		var game = Make("Game").AddComponent<GameController>();
		game.players = players;
		game.message = log;
		game.pointsBoard = board;
		game.statsBoard = stats;
		return game;
	}

	/// <summary>
	/// One digit maps to Alpha0 plus that digit, so "7" gives Alpha7. An empty line gives Return.
	/// Other text must be a KeyCode name spelt exactly, so "13" or "return" gives no key.
	/// </summary>
	static KeyCode[] Keys(string line) {
		if (line.Length == 1 && char.IsDigit(line[0])) {
			return new[] { KeyCode.Alpha0 + line[0] - '0' };
		}
		if (line == "") {
			return new[] { KeyCode.Return };
		}
		return Enum.TryParse(line, out KeyCode key) && key.ToString() == line ? new[] { key } : new KeyCode[0];
	}

	public static void Main(string[] args) {
		var user = args.FirstOrDefault();
		Application.page = script => {
			Console.WriteLine("page: " + script);
			var call = Regex.Match(script, @"initAPI\('(.*?)', '(.*?)'\)");
			// Every script is echoed. When a user argument was given, a call of the form
			// initAPI('object', 'method') is answered by sending that argument, unchanged, to the
			// named object.
			if (user != null && call.Success) {
				GameObject.Find(call.Groups[1].Value).SendMessage(call.Groups[2].Value, user);
			}
		};

		var you = BuildScene().players[0];
		var shown = new Dictionary<UILabel, string>();
		while (true) {
			var keys = new KeyCode[0];
			// A line is read only while ThrowedFingers is -1. Otherwise frames run with no key, so
			// throws and timers move on without waiting for input. End of input is the only way
			// out of the loop.
			if (you.ThrowedFingers == -1) {
				var line = Console.ReadLine();
				if (line == null) {
					return;
				}
				keys = Keys(line);
			}

			Engine.Frame(keys);

			foreach (var label in UnityEngine.Object.FindObjectsOfType<UILabel>()) {
				// A label is printed only when its text differs from the text last printed for it.
				// A label seen for the first time counts as changed.
				if (label.text != null && shown.GetValueOrDefault(label) != label.text) {
					shown[label] = label.text;
					// Colour tags are stripped, so "You: [ffffff]enough[-]." prints as "You:
					// enough.".
					Console.WriteLine(label.transform.parent.name + " " + label.name + ": " + Regex.Replace(label.text, @"\[[0-9a-f]{6}\]|\[-\]", ""));
				}
			}
		}
	}
}
