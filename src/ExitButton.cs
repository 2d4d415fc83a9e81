/*
 * Quits the application when this button receives a UI submit.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ExitButton : MonoBehaviour, ISubmitHandler {

    public void OnSubmit(BaseEventData eventData)
    {
        Application.Quit();
    }    
}
