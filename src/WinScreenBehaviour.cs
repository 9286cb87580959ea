/*
 * Shows a win screen once the player wins: four canvas groups fade in one after another while the
 * time scale eases to zero in parallel. Start hides everything and sets time running, Update
 * watches the player's Win flag, and the screen accepts input only after the last fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WinScreenBehaviour : MonoBehaviour {

    [SerializeField]
    private CanvasGroup cg;
    [SerializeField]
    private CanvasGroup black;
    [SerializeField]
    private CanvasGroup context;
    [SerializeField]
    private CanvasGroup panel;
    [SerializeField]
    private PlayerController player;
    [SerializeField]
    private bool activated;

    [SerializeField]
    private float alphaFadeSeconds = 0.1f;

    /// <summary>
    /// Fades run on unscaled time because StopTime drives Time.timeScale to zero, which would
    /// freeze scaled time. Setting activated before the first yield makes it true by the time
    /// StartCoroutine returns to Update, so the coroutines start once.
    /// </summary>
    private IEnumerator EnableWinScreen()
    {
        activated = true;
        float start = Time.unscaledTime;
        // Each loop lerps toward 1 by a fraction that grows with elapsed time and reaches 1 after
        // alphaFadeSeconds.
        while (cg.alpha != 1)
        {
            float elapsed = Time.unscaledTime - start;
            // Once elapsed reaches alphaFadeSeconds the fraction is exactly 1 and Lerp returns
            // exactly 1, so the != 1 test ends the loop; with 0.1 s, a frame at 0.05 s moves alpha
            // halfway to 1.
            float normalisedTime = Mathf.Clamp(elapsed / alphaFadeSeconds, 0f, 1f);
            cg.alpha = Mathf.Lerp(cg.alpha, 1f, normalisedTime);
            yield return 0;
        }
        start = Time.unscaledTime;
        while (black.alpha != 1)
        {
            float elapsed = Time.unscaledTime - start;
            float normalisedTime = Mathf.Clamp(elapsed / alphaFadeSeconds, 0f, 1f);
            black.alpha = Mathf.Lerp(black.alpha, 1f, normalisedTime);
            yield return 0;
        }
        start = Time.unscaledTime;
        while (context.alpha != 1)
        {
            float elapsed = Time.unscaledTime - start;
            float normalisedTime = Mathf.Clamp(elapsed / alphaFadeSeconds, 0f, 1f);
            context.alpha = Mathf.Lerp(context.alpha, 1f, normalisedTime);
            yield return 0;
        }

        start = Time.unscaledTime;
        while (panel.alpha != 1)
        {
            float elapsed = Time.unscaledTime - start;
            float normalisedTime = Mathf.Clamp(elapsed / alphaFadeSeconds, 0f, 1f);
            panel.alpha = Mathf.Lerp(panel.alpha, 1f, normalisedTime);
            yield return 0;
        }
        // Input is enabled only after every layer is fully visible.
        cg.interactable = true;
        cg.blocksRaycasts = true;

        yield return true;
    }
    private IEnumerator StopTime()
    {
        float start = Time.unscaledTime;
        // Uses the same easing toward exactly 0, so time stops at most alphaFadeSeconds of real
        // time after the win.
        while (Time.timeScale != 0)
        {
            float elapsed = Time.unscaledTime - start;
            float normalisedTime = Mathf.Clamp(elapsed / alphaFadeSeconds, 0f, 1f);
            Time.timeScale = Mathf.Lerp(Time.timeScale, 0f, normalisedTime);
            yield return 0;
        }
        yield return true;
    }
    // Use this for initialization
    void Start () {
        cg.alpha = 0f;
        cg.interactable = false;
        cg.blocksRaycasts = false;
        black.alpha = 0f;
        panel.alpha = 0f;
        context.alpha = 0f;
        // Time scale starts at 1 here because StopTime leaves it at 0.
        Time.timeScale = 1f;
        player = FindObjectOfType<PlayerController>();
    }
	
	// Update is called once per frame
	void Update () {
		if (player.Win && !activated)
        {
            StartCoroutine("StopTime");
            StartCoroutine("EnableWinScreen");
        }
        
	}
}
