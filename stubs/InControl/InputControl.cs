// InControl replacement: the control types, mappings and controls that the keyboard profiles and
// the game's scripts use. Compiled with the game's scripts, as Unity compiles InControl's sources.
namespace InControl
{
	public enum InputControlType
	{
		LeftStickX,
		LeftStickY,
		Action1,
		Action2,
		Action3,
		Menu
	}


	public class InputControlMapping
	{
		public string Handle;
		public InputControlType Target;
		public InputControlSource Source;
	}


	/// <summary>
	/// One control of a device. Its value is read from the mapping's source on each update, so
	/// WasPressed holds from the update where the control went down until the next update.
	/// </summary>
	public class InputControl
	{
		public static readonly InputControl Null = new InputControl( new InputControlMapping() );

		readonly InputControlMapping mapping;
		bool lastState;

		public InputControl( InputControlMapping mapping )
		{
			this.mapping = mapping;
		}

		public string Handle { get { return mapping.Handle; } }
		public float Value { get; private set; }
		public bool IsPressed { get { return Value != 0; } }
		public bool WasPressed { get { return IsPressed && !lastState; } }

		internal void Update( InputDevice device )
		{
			lastState = IsPressed;
			Value = mapping.Source.GetValue( device );
		}

		public static implicit operator bool( InputControl control )
		{
			return control.IsPressed;
		}

		public static implicit operator float( InputControl control )
		{
			return control.Value;
		}
	}
}
