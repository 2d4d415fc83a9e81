/*
 * An InControl keyboard profile for the left-hand keys. C, V and B map to Action1 to Action3,
 * Escape maps to Menu, and WASD drives the left stick.
 */
using UnityEngine;
using InControl;

public class DualKeyboardTwoProfile : UnityInputDeviceProfile
{
	public const string Id = "Left Keyboard";
	
	public DualKeyboardTwoProfile ()
	{
		Name 	 = Id;
		Meta 	 = "A keyboard configuration for a two players, with this the second player.";

		SupportedPlatforms = new[]
		{
			"Windows",
			"Mac",
			"Linux"
		};
		
		// Full sensitivity with no dead zone lets the key-driven axes reach their full -1 to 1
		// range at once.
		Sensitivity = 1.0f;
		LowerDeadZone = 0.0f;
		UpperDeadZone = 1.0f;
		
		ButtonMappings = new[] {
			new InputControlMapping {
				Handle  = "C",
				Target  = InputControlType.Action1,
				Source  = KeyCodeButton(KeyCode.C)
			},
			new InputControlMapping {
				Handle  = "V",
				Target  = InputControlType.Action2,
				Source  = KeyCodeButton(KeyCode.V)
			},
			new InputControlMapping {
				Handle  = "B",
				Target  = InputControlType.Action3,
				Source  = KeyCodeButton(KeyCode.B)
			},
			new InputControlMapping {
				Handle  = "Escape",
				Target  = InputControlType.Menu,
				Source  = KeyCodeButton(KeyCode.Escape)
			}
		};
		
		AnalogMappings = new[] {
			new InputControlMapping {
				// A gives -1 and D gives +1 because KeyCodeAxis takes the negative key first; on
				// Y, S gives -1 and W gives +1.
				Handle = "Move X",
				Target = InputControlType.LeftStickX,
				Source = KeyCodeAxis( KeyCode.A, KeyCode.D )
			},
			new InputControlMapping {
				Handle = "Move Y",
				Target = InputControlType.LeftStickY,
				Source = KeyCodeAxis( KeyCode.S, KeyCode.W )
			}
		};
	}
}
