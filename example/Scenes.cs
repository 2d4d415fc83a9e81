/*
 * Builds the two levels from code. Menu makes an event system with three buttons, an inactive
 * InControl object and the menu controller wired to its texts. Fire makes the camera, level
 * controller, state text, music, floor and walls, two rooms with burning items, two players, three
 * tools, a citizen and a drop-off zone. Every object starts from Box, which places a box by its
 * centre and size; Body, Geometry and Room build on it. The engine runs a builder before any
 * Awake, so fields set here are in place when the components wake.
 */
using System.Collections.Generic;
using InControl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The two levels as the built game has them, in the plainest form the scripts need. The camera
/// looks from behind (turned 180 degrees about y), so world -x shows as screen right. Art is blank.
/// </summary>
public static class Scenes {

	/// <summary>
	/// These layers go to player, tool and citizen bodies, while burning items use layer 0.
	/// </summary>
	public const int PlayerLayer = 10, ToolLayer = 12, CitizenLayer = 13;

	static readonly Texture white = new Texture();

	public static void Menu() {
		var events = new GameObject("EventSystem").AddComponent<EventSystem>();
		// Down and Up step through objects with submit handlers in creation order, and selection
		// starts at Play.
		events.firstSelectedGameObject = Button<PlayButton>("Play");
		Button<InputButton>("Input");
		Button<ExitButton>("Exit");

		var inControl = new GameObject("InControl");
		inControl.AddComponent<InControlManager>();
		inControl.SetActive(false);

		var menu = new GameObject("Menu").AddComponent<MenuController>();
		menu.inControl = inControl;
		menu.activeControllers = new GameObject("Active Controllers").AddComponent<Text>();
		menu.controlsText = new GameObject("Controls").AddComponent<Text>();
	}

	static GameObject Button<T>(string name) where T : Component, new() {
		var button = new GameObject(name);
		button.AddComponent<T>();
		return button;
	}

	public static void Fire() {
		// The tag is how Camera.main finds this camera.
		var camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.transform.position = new Vector3(0, 3, 20);
		// Turned 180 degrees at z 20 with the default half height of 5, the view maps world (0, 0,
		// 0) to screen (640, 144), and the Kitchen's centre x of -6 to about screen x 1072, right
		// of centre.
		camera.transform.rotation = Quaternion.Euler(0, 180, 0);
		camera.AddComponent<Camera>();
		var follow = camera.AddComponent<GameCamera>();
		follow.whiteTexture = white;
		follow.additionalCameraTargets = new List<GameObject>();

		new GameObject("Level").AddComponent<LevelController>();
		var stateText = new GameObject("Game State");
		stateText.AddComponent<TextMesh>();
		stateText.AddComponent<Renderer>();
		stateText.AddComponent<GameStateText>();
		var music = new GameObject("Music").AddComponent<GameMusicManager>();
		music.hoseSource = music.gameObject.AddComponent<AudioSource>();
		music.hoseSource.volume = 0;

		// The floor's top is at y 0 across x -13 to 13, and the walls' inner faces are at x 12 and
		// -12.
		Geometry("Floor", 0, -0.5f, 26, 1).imageUnitWidth = 2;
		Geometry("Left Wall", 12.5f, 5, 1, 10);
		Geometry("Right Wall", -12.5f, 5, 1, 10);

		// Room boxes span y 0 to 5. The Kitchen spans x -11 to -1 and holds the Stove, Table and
		// citizen; the Hall spans x 0 to 8 and holds the Sofa and both players.
		Room("Kitchen", -6, 10);
		Room("Hall", 4, 8);
		Burning("Stove", -8);
		Burning("Table", -5);
		Burning("Sofa", 6);

		Player("Player 1", 5);
		Player("Player 2", 7);
		Tool<AxeTool>("Axe", 2);
		var hose = Tool<HoseTool>("Hose", 1);
		// Resources.Load reads these from a Resources folder beside the program, and gives null
		// when neither a .mat nor a .prefab file exists.
		hose.waterDropPrefab = (GameObject)Resources.Load("WaterDrop");
		hose.durability = 250;
		var oxygen = Tool<OxygenTool>("Oxygen Tank", 0);
		oxygen.HealingSpherePrefab = ((GameObject)Resources.Load("HealingSphere")).GetComponent<HealingSphere>();
		oxygen.durability = 150;

		// The citizen also gets a plain Tool component, so Print lists it among the loose tools.
		var citizen = Body("Citizen", -3, 0.8f, CitizenLayer);
		citizen.AddComponent<Tool>();
		var person = citizen.AddComponent<Citizen>();
		person.health = 10;
		person.whiteTexture = white;

		// The zone spans x 9 to 12 and y 0 to 2, outside both rooms.
		var zone = Box("Drop-off Zone", 10.5f, 1, 3, 2);
		zone.GetComponent<Collider>().isTrigger = true;
		zone.AddComponent<CitizenDropOffZone>();
	}

	static GameObject Box(string name, float x, float y, float width, float height) {
		var box = new GameObject(name);
		box.transform.position = new Vector3(x, y, 0);
		box.transform.localScale = new Vector3(width, height, 1);
		box.AddComponent<Collider>();
		box.AddComponent<Renderer>();
		return box;
	}

	static GridSnap Geometry(string name, float x, float y, float width, float height) {
		var geometry = Box(name, x, y, width, height);
		geometry.AddComponent<LevelGeometry>();
		return geometry.AddComponent<GridSnap>();
	}

	static void Room(string name, float x, float width) {
		var room = Box(name, x, 2.5f, width, 5);
		room.GetComponent<Collider>().isTrigger = true;
		var fire = room.AddComponent<Room>();
		fire.safeStartColor = Color.white;
		fire.safeEndColor = new Color(1, 1, 0);
		fire.warningStartColor = new Color(1, 0.5f, 0);
		fire.warningEndColor = Color.red;
		fire.dangerColor = new Color(0.5f, 0, 0);
		new GameObject(name + " Light").AddComponent<Light>().transform.parent = room.transform;
	}

	/// <summary>
	/// A loose object resting on the floor: it falls, is pushed and enters rooms.
	/// </summary>
	static GameObject Body(string name, float x, float size, int layer) {
		// The body is centred at half its size, so its bottom rests on the floor top at y 0; a 0.4
		// tool sits at y 0.2.
		var body = Box(name, x, size / 2, size, size);
		body.layer = layer;
		body.AddComponent<Rigidbody>();
		return body;
	}

	static void Burning(string name, float x) {
		var item = Body(name, x, 1, 0);
		item.GetComponent<Rigidbody>().mass = 10;
		var burning = item.AddComponent<RoomObject>();
		burning.flamableMass = 2;
		burning.fire = 0.5f;
	}

	static void Player(string name, float x) {
		var body = Body(name, x, 1, PlayerLayer);
		var player = body.AddComponent<Player>();
		player.health = 100;
		player.whiteTexture = white;
		player.physics = body.GetComponent<Rigidbody>();
		player.animator = body.AddComponent<Animator>();
		body.AddComponent<SpriteShadow>();
		player.toolAnchor = new GameObject(name + " Anchor");
		player.toolAnchor.transform.position = body.transform.position + new Vector3(0, 0.1f, 0);
		player.toolAnchor.transform.parent = body.transform;
		player.arm = new GameObject(name + " Arm");
		player.arm.transform.parent = body.transform;
	}

	static T Tool<T>(string name, float x) where T : Tool, new() {
		var body = Body(name, x, 0.4f, ToolLayer);
		var tool = body.AddComponent<T>();
		// Each tool highlights through its own renderer, with the material loaded from
		// Resources/Highlighted.mat.
		tool.highlightRenderer = body.GetComponent<Renderer>();
		tool.highlightMaterial = (Material)Resources.Load("Highlighted");
		return tool;
	}
}
