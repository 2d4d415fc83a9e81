using UnityEngine;
using InControl;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The level is won once every citizen present at its start is saved, and lost when one dies. It
/// ends once; after that, Menu on any game device restarts it with the same devices.
/// </summary>
public class LevelController : MonoBehaviour {

	public static LevelController instance;

	/// <summary>
	/// Static, so a restarted level keeps the devices chosen in the menu.
	/// </summary>
	public static List<InputDevice> gameDevices = new List<InputDevice>();

	public int nextInputDevice = 0;

	public event System.Action OnWin;
	public event System.Action OnLose;

	int citizensLeft;
	bool ended = false;

	void Awake () {
		instance = this;
	}

	void Start () {
		citizensLeft = FindObjectsOfType<Citizen>().Length;
	}

	void Update () {
		if (ended && gameDevices.Any(device => device.MenuWasPressed)) {
			Application.LoadLevel(Application.loadedLevel);
		}
	}

	public void ReportCitizenSave () {
		citizensLeft--;
		if (citizensLeft == 0) {
			End(OnWin);
		}
	}

	public void ReportCitizenDeath () {
		End(OnLose);
	}

	void End (System.Action shown) {
		if (ended) {
			return;
		}
		ended = true;
		foreach (var room in FindObjectsOfType<Room>()) {
			room.GameOver();
		}
		if (shown != null) {
			shown();
		}
	}
}
