/*
 * Gamepad enums for button states, dead-zone modes and four player slots.
 */
using System.Security;

namespace XInputDotNetPure
{
	public enum ButtonState
	{
		Pressed,
		Released
	}

	public enum GamePadDeadZone
	{
		Circular,
		IndependentAxes,
		None
	}

	public enum PlayerIndex
	{
		One,
		Two,
		Three,
		Four
	}
}
