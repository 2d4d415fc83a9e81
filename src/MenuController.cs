/*
 * Runs the main menu. It keeps a static instance and turns on the input object only on the first
 * Awake of the program run. It filters the input devices and writes their names and bindings into
 * two text fields. The dualKeyboard flag is static, so the choice survives reloading the menu.
 * Toggling it refilters the devices and redraws the text.
 */
using UnityEngine;
using InControl;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class MenuController : MonoBehaviour {

    public static MenuController instance = null;
    static bool createdInControl = false;

    public GameObject inControl;
    public Text activeControllers;
    public Text controlsText;

    static bool dualKeyboard = false;

    public List<InputDevice> devices = new List<InputDevice>();

    void Awake()
    {
        instance = this;

        if(!createdInControl)
        {
            createdInControl = true;
            inControl.SetActive(true);
        }
        
    }

	// Use this for initialization
	void Start () {
        UpdateDevices();

        UpdateTextFields();
	}

    public void ToggleDualKeyboard()
    {
        dualKeyboard = !dualKeyboard;
        UpdateDevices();
    }

    void UpdateDevices()
    {
        

        // With dual keyboard on, the single "Keyboard" device is dropped. Otherwise the left and
        // right keyboard devices are dropped instead.
        devices = InputManager.Devices.Where(d => 
        {
            if(dualKeyboard)
            {
                return d.Name != "Keyboard";
            }

            return d.Name != "Right Keyboard" && d.Name != "Left Keyboard";
        }).ToList();

        UpdateTextFields();
    }

    void UpdateTextFields()
    {
        activeControllers.text = devices.Aggregate("ACTIVE CONTROLLERS: \n", (str, input) => str + input.Name + "\n");

        // Only the first device of each name is listed here, so two identical controllers show
        // their controls once.
        controlsText.text = devices.GroupBy(d => d.Name).Select(grp => grp.First()).Aggregate("CONTROLS: \n", (str, input) => str + input.Name + "\n" + GenerateControlsString(input));
    }

    string GenerateControlsString(InputDevice device)
    {
        return string.Format("JUMP: {0}\nGRAB: {1}\nUSE: {2}\n", device.Action1.Handle, device.Action2.Handle, device.Action3.Handle);
    }

    
	// Update is called once per frame
	void Update () 
    {
        // Restores the first selected object whenever nothing is selected, so submit input keeps
        // reaching a button.
        if(UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == null)
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(UnityEngine.EventSystems.EventSystem.current.firstSelectedGameObject);
        }
	}
}
