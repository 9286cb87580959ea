/*
 * Selects selectedObject the first time the horizontal axis moves, giving keyboard or gamepad
 * navigation a starting button.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;

public class NavigateInputHorizontal : MonoBehaviour {
    public EventSystem eventSystem;
    public GameObject selectedObject;

    private bool buttonSelected;

    private void Update()
    {
        if (Input.GetAxisRaw("Horizontal") != 0 && buttonSelected == false)
        {
            eventSystem.SetSelectedGameObject(selectedObject);
            buttonSelected = true;
        }
    }

    private void OnDisable()
    {
        // Re-arms the selection for the next time this object is enabled.
        buttonSelected = false;
    }
}
