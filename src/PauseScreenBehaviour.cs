/*
 * Toggles a pause overlay with the Cancel button. While paused, it freezes scaled time and shows
 * the canvas group and lets it take input.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseScreenBehaviour : MonoBehaviour
{
    [SerializeField]
    CanvasGroup cg;

    [SerializeField]
    bool activated;

    // Use this for initialization
    void Start()
    {
        cg.alpha = 0;
        cg.blocksRaycasts = false;
        cg.interactable = false;
        // Resets the global time scale, which would otherwise still be zero after a scene load
        // made while paused.
        Time.timeScale = 1;
    }

    // Update is called once per frame
    void Update()
    {
        if ( Input.GetButtonDown( "Cancel" ) )
        {
            if ( activated )
            {
                Deactivate();
            }
            else
            {
                Activate();
            }
        }
    }

    void Activate()
    {
        activated = !activated;
        Time.timeScale = 0;
        cg.alpha = 1;
        // Blocking raycasts lets the overlay catch clicks meant for what lies beneath it.
        cg.blocksRaycasts = true;
        cg.interactable = true;
    }

    void Deactivate()
    {
        activated = !activated;
        cg.alpha = 0;
        cg.blocksRaycasts = false;
        cg.interactable = false;
        Time.timeScale = 1;
    }
}
