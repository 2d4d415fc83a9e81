using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the example's levels on the engine stand-in. The scene is static, so each test loads a level.
/// </summary>
static class Scene {

	static Scene() {
		Engine.Levels.Add(Scenes.Menu);
		Engine.Levels.Add(Scenes.Fire);
	}

	public static void Run(int frames, params KeyCode[] keys) {
		Engine.Keys.Clear();
		Engine.Keys.UnionWith(keys);
		for (int i = 0; i < frames; i++) {
			Engine.Frame();
		}
	}

	/// <summary>
	/// The menu, started, on the single keyboard.
	/// </summary>
	public static MenuController Menu() {
		Application.LoadLevel(0);
		Run(2);
		if (MenuController.instance.devices.Count > 1) {
			MenuController.instance.ToggleDualKeyboard();
		}
		return MenuController.instance;
	}

	/// <summary>
	/// The fire level as Play loads it; its Start has not run yet.
	/// </summary>
	public static void Level(bool split = false) {
		if (split) {
			Menu().ToggleDualKeyboard();
		} else {
			Menu();
		}
		Run(1, KeyCode.Return);
	}

	/// <summary>
	/// The fire level, started, with the named tool in player 1's hands.
	/// </summary>
	public static T Holding<T>(string name) where T : Tool {
		Level();
		Run(1);
		var tool = Find<T>(name);
		tool.SetPickedUp(Player(1));
		return tool;
	}

	public static T Find<T>(string name) where T : Component {
		return Object.FindObjectsOfType<T>().First(c => c.name == name);
	}

	public static Player Player(int number) {
		return Find<Player>("Player " + number);
	}

	public static void Place(Component body, float x, float y = 0.5f) {
		body.transform.position = new Vector3(x, y, 0);
		body.GetComponent<Rigidbody>().velocity = Vector3.zero;
	}

	public static string StateText() {
		var text = Object.FindObjectsOfType<GameStateText>().Single();
		return text.GetComponent<Renderer>().enabled ? text.GetComponent<TextMesh>().text : null;
	}
}
