/*
 * An InControl keyboard profile for the right-hand keys. Comma, period and slash map to Action1 to
 * Action3, Escape maps to Menu, and the arrow keys drive the left stick.
 */
using UnityEngine;
using InControl;

public class DualKeyboardOneProfile : UnityInputDeviceProfile
{
	public const string Id = "Right Keyboard";
	
	public DualKeyboardOneProfile ()
	{
		Name 	 = Id;
		Meta 	 = "A keyboard configuration for a two players, with this the first player.";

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
		
		// Handle is the control's display label; pressing the Source key activates the Target
		// control.
		ButtonMappings = new[] {
			new InputControlMapping {
				Handle  = ",",
				Target  = InputControlType.Action1,
				Source  = KeyCodeButton(KeyCode.Comma)
			},
			new InputControlMapping {
				Handle  = ".",
				Target  = InputControlType.Action2,
				Source  = KeyCodeButton(KeyCode.Period)
			},
			new InputControlMapping {
				Handle  = "/",
				Target  = InputControlType.Action3,
				Source  = KeyCodeButton(KeyCode.Slash)
			},
			new InputControlMapping {
				Handle  = "Escape",
				Target  = InputControlType.Menu,
				Source  = KeyCodeButton(KeyCode.Escape)
			}
		};
		
		AnalogMappings = new[] {
			new InputControlMapping {
				// KeyCodeAxis takes the negative key first, so Left gives -1 and Right gives +1,
				// and on Y Down gives -1 and Up gives +1.
				Handle = "Move X",
				Target = InputControlType.LeftStickX,
				Source = KeyCodeAxis( KeyCode.LeftArrow, KeyCode.RightArrow )
			},
			new InputControlMapping {
				Handle = "Move Y",
				Target = InputControlType.LeftStickY,
				Source = KeyCodeAxis( KeyCode.DownArrow, KeyCode.UpArrow )
			}
		};
	}
}
