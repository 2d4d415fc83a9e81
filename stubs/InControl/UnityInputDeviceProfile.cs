// InControl replacement: the base of the keyboard profiles, with keyboard key sources read from
// the engine's Input.GetKey. Platforms, sensitivity and dead zones are kept but not applied.
using UnityEngine;

namespace InControl
{
	public class UnityInputDeviceProfile
	{
		public string Name;
		public string Meta;
		public string[] SupportedPlatforms;
		public float Sensitivity;
		public float LowerDeadZone;
		public float UpperDeadZone;
		public InputControlMapping[] ButtonMappings = new InputControlMapping[0];
		public InputControlMapping[] AnalogMappings = new InputControlMapping[0];

		protected static InputControlSource KeyCodeButton( KeyCode key )
		{
			return new KeyCodeSource( KeyCode.None, key );
		}

		protected static InputControlSource KeyCodeAxis( KeyCode negative, KeyCode positive )
		{
			return new KeyCodeSource( negative, positive );
		}


		/// <summary>
		/// 1 while the positive key is held, -1 while the negative one is, 0 for both or neither.
		/// </summary>
		class KeyCodeSource : InputControlSource
		{
			readonly KeyCode negative, positive;

			public KeyCodeSource( KeyCode negative, KeyCode positive )
			{
				this.negative = negative;
				this.positive = positive;
			}

			public float GetValue( InputDevice inputDevice )
			{
				return (Input.GetKey( positive ) ? 1 : 0) - (Input.GetKey( negative ) ? 1 : 0);
			}

			public bool GetState( InputDevice inputDevice )
			{
				return GetValue( inputDevice ) != 0;
			}
		}
	}
}
