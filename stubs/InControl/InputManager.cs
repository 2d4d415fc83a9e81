// InControl replacement: the device list, one device for each profile class, and the component
// that keeps it updated every frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace InControl
{
	public static class InputManager
	{
		public static List<InputDevice> Devices { get; private set; }

		static InputManager()
		{
			Devices = new List<InputDevice>();
		}

		/// <summary>
		/// Runs once: profile classes in type-name order, so the Right Keyboard comes first.
		/// </summary>
		public static void Setup()
		{
			if (Devices.Count > 0)
			{
				return;
			}
			Devices = typeof(InputManager).Assembly.GetTypes()
				.Where( type => type.IsSubclassOf( typeof(UnityInputDeviceProfile) ) )
				.OrderBy( type => type.Name, StringComparer.Ordinal )
				.Select( type => new InputDevice( (UnityInputDeviceProfile) Activator.CreateInstance( type ) ) )
				.ToList();
		}

		public static void Update()
		{
			foreach (var device in Devices)
			{
				device.Update();
			}
		}
	}


	public class InControlManager : MonoBehaviour
	{
		void Awake()
		{
			DontDestroyOnLoad( gameObject );
			InputManager.Setup();
		}

		void Update()
		{
			InputManager.Update();
		}
	}
}
