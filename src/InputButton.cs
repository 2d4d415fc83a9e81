/*
 * Toggles the menu's dual-keyboard device filter on submit.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class InputButton : MonoBehaviour, ISubmitHandler {

    public void OnSubmit (BaseEventData eventData)
    {
        MenuController.instance.ToggleDualKeyboard();
    }
}
