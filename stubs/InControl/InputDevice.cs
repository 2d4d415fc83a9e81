// InControl replacement: a device built from a profile's mappings, one control per target.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace InControl
{
	public class InputDevice
	{
		/// <summary>
		/// A device without controls: it is never pressed.
		/// </summary>
		public static readonly InputDevice Null = new InputDevice( "None", new InputControlMapping[0] );

		public string Name { get; private set; }

		readonly Dictionary<InputControlType, InputControl> controls = new Dictionary<InputControlType, InputControl>();

		public InputDevice( UnityInputDeviceProfile profile )
			: this( profile.Name, profile.ButtonMappings.Concat( profile.AnalogMappings ) )
		{
		}

		InputDevice( string name, IEnumerable<InputControlMapping> mappings )
		{
			Name = name;
			foreach (var mapping in mappings)
			{
				controls[mapping.Target] = new InputControl( mapping );
			}
		}

		public InputControl GetControl( InputControlType type )
		{
			InputControl control;
			return controls.TryGetValue( type, out control ) ? control : InputControl.Null;
		}

		public InputControl Action1 { get { return GetControl( InputControlType.Action1 ); } }
		public InputControl Action2 { get { return GetControl( InputControlType.Action2 ); } }
		public InputControl Action3 { get { return GetControl( InputControlType.Action3 ); } }
		public InputControl LeftStickX { get { return GetControl( InputControlType.LeftStickX ); } }
		/// <summary>
		/// LeftStick is a plain Vector2 in this stub, whereas in InControl it is a
		/// TwoAxisInputControl.
		/// </summary>
		public Vector2 LeftStick { get { return new Vector2( LeftStickX, GetControl( InputControlType.LeftStickY ) ); } }
		public bool MenuWasPressed { get { return GetControl( InputControlType.Menu ).WasPressed; } }

		public void Update()
		{
			foreach (var control in controls.Values)
			{
				control.Update( this );
			}
		}
	}
}
