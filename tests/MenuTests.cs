/*
 * Tests of the start menu. They check the controller and control texts, the Input button that
 * swaps one keyboard device for two halves and back, Play and Exit, the held selection, and the
 * keys of each keyboard profile. Each test opens the menu with Scene.Menu and presses keys through
 * Scene.Run.
 */
using System.Linq;
using InControl;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class MenuTests {

	[Fact]
	public void ListsTheControllersAndTheirKeys() {
		var menu = Scene.Menu();
		Assert.Equal("ACTIVE CONTROLLERS: \nKeyboard\n", menu.activeControllers.text);
		Assert.Equal("CONTROLS: \nKeyboard\nJUMP: Z\nGRAB: X\nUSE: C\n", menu.controlsText.text);
	}

	[Fact]
	public void InputButtonSwapsTheKeyboardForItsHalvesAndBack() {
		var menu = Scene.Menu();
		// Down moves the selection from Play to Input, and Return toggles the keyboard split. The
		// blank frame before the second Return makes it a fresh press that toggles back.
		Scene.Run(1, KeyCode.DownArrow);
		Scene.Run(1, KeyCode.Return);
		Assert.Equal(new[] { "Right Keyboard", "Left Keyboard" }, menu.devices.Select(d => d.Name));
		Assert.Equal("CONTROLS: \nRight Keyboard\nJUMP: ,\nGRAB: .\nUSE: /\nLeft Keyboard\nJUMP: C\nGRAB: V\nUSE: B\n", menu.controlsText.text);
		Scene.Run(1);
		Scene.Run(1, KeyCode.Return);
		Assert.Equal(new[] { "Keyboard" }, menu.devices.Select(d => d.Name));
	}

	[Fact]
	public void PlayLoadsTheLevelWithACopyOfTheDevices() {
		var menu = Scene.Menu();
		Scene.Run(1, KeyCode.Return);
		// Play loads level 1. The game gets an equal list of devices but not the same list object,
		// so later menu changes can't alter it.
		Assert.Equal(1, Application.loadedLevel);
		Assert.True(LevelController.instance);
		Assert.Equal(menu.devices, LevelController.gameDevices);
		Assert.NotSame(menu.devices, LevelController.gameDevices);
	}

	[Fact]
	public void ExitQuits() {
		Scene.Menu();
		// Play, Input and Exit lie in that order. Two Down presses, separated by a blank frame so
		// each counts, reach Exit.
		Scene.Run(1, KeyCode.DownArrow);
		Scene.Run(1);
		Scene.Run(1, KeyCode.DownArrow);
		Scene.Run(1, KeyCode.Return);
		Assert.True(Engine.QuitRequested);
		// QuitRequested is shared static state, so it is reset here to keep it from leaking into
		// other tests.
		Engine.QuitRequested = false;
	}

	[Fact]
	public void AButtonStaysSelectedAndArrowsMoveTheSelection() {
		Scene.Menu();
		var events = EventSystem.current;
		Assert.Equal("Play", events.currentSelectedGameObject.name);
		// With the selection cleared, one frame later the menu selects Play again.
		events.SetSelectedGameObject(null);
		Scene.Run(1);
		Assert.Equal("Play", events.currentSelectedGameObject.name);
		Scene.Run(1, KeyCode.DownArrow);
		Assert.Equal("Input", events.currentSelectedGameObject.name);
		Scene.Run(1, KeyCode.UpArrow);
		Assert.Equal("Play", events.currentSelectedGameObject.name);
	}

	[Theory]
	[InlineData("Keyboard", KeyCode.Z, KeyCode.X, KeyCode.C, KeyCode.LeftArrow, KeyCode.UpArrow)]
	[InlineData("Right Keyboard", KeyCode.Comma, KeyCode.Period, KeyCode.Slash, KeyCode.LeftArrow, KeyCode.UpArrow)]
	[InlineData("Left Keyboard", KeyCode.C, KeyCode.V, KeyCode.B, KeyCode.A, KeyCode.W)]
	public void ProfilesMapTheirKeys(string name, KeyCode jump, KeyCode grab, KeyCode use, KeyCode left, KeyCode up) {
		Scene.Menu();
		var device = InputManager.Devices.Single(d => d.Name == name);
		var keys = new[] { jump, grab, use };
		for (int i = 0; i < keys.Length; i++) {
			Scene.Run(1, keys[i]);
			// Each key must press only its own action: Action1 for jump, Action2 for grab and
			// Action3 for use.
			Assert.Equal(new[] { i == 0, i == 1, i == 2 }, new[] { device.Action1.IsPressed, device.Action2.IsPressed, device.Action3.IsPressed });
		}
		// Left, up and Escape held together give a stick of (-1, 1) and a menu press.
		Scene.Run(1, left, up, KeyCode.Escape);
		Assert.True(device.MenuWasPressed);
		Assert.Equal(new Vector2(-1, 1), device.LeftStick);
	}

	[Fact]
	public void ControlsListASharedDeviceNameOnce() {
		var menu = Scene.Menu();
		// A second plain Keyboard device is added. Toggling twice returns to the single layout,
		// where both keyboards are listed as controllers but their controls are listed only once.
		// InputManager.Devices is shared, so the finally block removes the added device.
		InputManager.Devices.Add(new InputDevice(new SingleKeyboardProfile()));
		try {
			menu.ToggleDualKeyboard();
			menu.ToggleDualKeyboard();
			Assert.Equal("ACTIVE CONTROLLERS: \nKeyboard\nKeyboard\n", menu.activeControllers.text);
			Assert.Equal("CONTROLS: \nKeyboard\nJUMP: Z\nGRAB: X\nUSE: C\n", menu.controlsText.text);
		} finally {
			InputManager.Devices.RemoveAt(InputManager.Devices.Count - 1);
		}
	}
}
