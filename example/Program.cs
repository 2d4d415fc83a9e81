/*
 * Runs the game headless from standard input: it registers both level builders and loads the menu.
 * For each input line it sets the held keys, runs the given number of frames and prints the loaded
 * level as text. For the menu it prints the menu's texts and selection; for a level it prints each
 * player, loose tool, burning item, room, visible label and GUI rectangle.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Does the engine's part: loads the menu, reads one step a line from standard input
/// ("30 RightArrow Z": frames, then the keys held), runs the frames and prints the screen as text.
/// </summary>
public static class Program {

	public static void Main() {
		Engine.Levels.Add(Scenes.Menu);
		Engine.Levels.Add(Scenes.Fire);
		Application.LoadLevel(0);
		// LoadLevel only records the index, and this first frame builds level 0 at its end, so the
		// menu exists before the first input line is read.
		Engine.Frame();

		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null) {
			var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) {
				continue;
			}
			// Keys not named on the line are released, so "30" alone runs 30 frames with nothing
			// held.
			Engine.Keys.Clear();
			foreach (var key in words.Skip(1)) {
				Engine.Keys.Add(Enum.Parse<KeyCode>(key));
			}
			// A count of zero runs no frame but still prints, and a quit ends the step early.
			for (int frames = int.Parse(words[0]); frames > 0 && !Engine.QuitRequested; frames--) {
				Engine.Frame();
			}
			Console.WriteLine("== " + line);
			Print();
		}
		Console.WriteLine(Engine.QuitRequested ? "Quit." : "End of input.");
	}

	static void Print() {
		if (Application.loadedLevel == 0) {
			Console.Write(MenuController.instance.activeControllers.text);
			Console.Write(MenuController.instance.controlsText.text);
			var selected = EventSystem.current.currentSelectedGameObject;
			Console.WriteLine("Selected: " + (selected != null ? selected.name : "none"));
			return;
		}
		foreach (var player in UnityEngine.Object.FindObjectsOfType<Player>()) {
			Console.WriteLine($"{player.name} at {player.transform.position} health {player.health:F0}"
				+ (player.downed ? " downed" : "") + (player.heldTool != null ? " holding " + player.heldTool.name : ""));
		}
		// Tools on a player's own object are skipped; the citizen has a Tool component too, so it
		// is listed here with its health.
		foreach (var tool in UnityEngine.Object.FindObjectsOfType<Tool>().Where(t => t.GetComponent<Player>() == null)) {
			var citizen = tool.GetComponent<Citizen>();
			Console.WriteLine($"{tool.name} at {tool.transform.position}" + (citizen != null ? $" health {citizen.health:F1}" : "")
				+ (tool.isHeld ? " held by " + tool.holder.name : "") + (tool.isBroken ? " broken" : ""));
		}
		foreach (var item in UnityEngine.Object.FindObjectsOfType<RoomObject>()) {
			Console.WriteLine($"{item.name} at {item.transform.position} health {item.health:F0} fire {item.fire:F2}");
		}
		foreach (var room in UnityEngine.Object.FindObjectsOfType<Room>()) {
			Console.WriteLine($"{room.name} fire {room.Fire}%");
		}
		foreach (var text in UnityEngine.Object.FindObjectsOfType<TextMesh>().Where(t => t.GetComponent<Renderer>().enabled && t.text != "")) {
			Console.WriteLine(text.text.Replace("\n", " / "));
		}
		// Drawn is cleared before each frame's OnGUI, so this lists only the last frame's
		// rectangles.
		foreach (var (rect, color) in Engine.Drawn) {
			Console.WriteLine($"GUI {rect} {color}");
		}
	}
}
