/*
 * Copies the menu's filtered device list into LevelController's static list, then loads scene
 * index 1.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PlayButton : MonoBehaviour, ISubmitHandler {

    public void OnSubmit (BaseEventData eventData)
    {
        LevelController.gameDevices = new System.Collections.Generic.List<InControl.InputDevice>(MenuController.instance.devices);
        Application.LoadLevel (1);
    }
}
