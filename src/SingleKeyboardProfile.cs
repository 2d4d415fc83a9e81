/*
 * Single-player keyboard profile for Windows, Mac and Linux: Z, X and C drive Action1 to Action3,
 * Escape opens the menu, and the arrow keys move the left stick.
 */
using UnityEngine;
using InControl;

// A keyboard configuration for a single player.
public class SingleKeyboardProfile : UnityInputDeviceProfile
{
	public const string Id = "Keyboard";

	public SingleKeyboardProfile()
	{
		Name = Id;
		Meta = "A keyboard configuration for a single player.";

		SupportedPlatforms = new[] {
			"Windows",
			"Mac",
			"Linux"
		};

		Sensitivity = 1.0f;
		LowerDeadZone = 0.0f;
		UpperDeadZone = 1.0f;

		ButtonMappings = new[] {

			new InputControlMapping {
				Handle = "Z",
				Target = InputControlType.Action1,
				Source = KeyCodeButton( KeyCode.Z )
			},

			new InputControlMapping {
				Handle = "X",
				Target = InputControlType.Action2,
				Source = KeyCodeButton( KeyCode.X )
			},

			new InputControlMapping {
				Handle = "C",
				Target = InputControlType.Action3,
				Source =  KeyCodeButton( KeyCode.C )
			},

			new InputControlMapping {
				Handle = "Escape",
				Target = InputControlType.Menu,
				Source = KeyCodeButton( KeyCode.Escape )
			},
		};

		// Each axis lists its negative key first: the left or down arrow before the right or up
		// arrow.
		AnalogMappings = new[] {
			new InputControlMapping {
				Handle = "Move X",
				Target = InputControlType.LeftStickX,
				Source = KeyCodeAxis( KeyCode.LeftArrow, KeyCode.RightArrow )
			},
			new InputControlMapping {
				Handle = "Move Y",
				Target = InputControlType.LeftStickY,
				Source = KeyCodeAxis( KeyCode.DownArrow, KeyCode.UpArrow )
			},
		};
	}
}
