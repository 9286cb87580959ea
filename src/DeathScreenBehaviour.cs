/*
 * Shows the death screen once the player is no longer alive: time is eased to a stop while four
 * canvas groups fade in one after another, and input is accepted only after the last fade. Update
 * starts both coroutines together, and the activated flag keeps them from being started again on
 * later frames.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DeathScreenBehaviour : MonoBehaviour
{
    [SerializeField]
    CanvasGroup cg;

    [SerializeField]
    CanvasGroup black;

    [SerializeField]
    CanvasGroup context;

    [SerializeField]
    CanvasGroup panel;

    [SerializeField]
    PlayerController player;

    [SerializeField]
    bool activated;

    [SerializeField]
    float alphaFadeSeconds = 0.1f;

    /// <summary>
    /// Fades cg, black, context and panel in that order, and each alpha must reach exactly 1 before
    /// the next fade begins.
    /// </summary>
    IEnumerator EnableDeathScreen()
    {
        // This is set before the first yield, so it takes effect in the same frame that Update
        // starts the coroutine.
        activated = true;
        // Unscaled time keeps the fades running while StopTime drives timeScale to zero.
        float start = Time.unscaledTime;
        while ( cg.alpha != 1 )
        {
            float elapsed = Time.unscaledTime - start;
            // Once elapsed reaches alphaFadeSeconds, the factor is 1, Lerp lands exactly on 1 and
            // the loop ends. For example, at 0.05 s of 0.1 s, alpha moves halfway toward 1.
            float normalisedTime = Mathf.Clamp( elapsed / alphaFadeSeconds, 0, 1 );

            cg.alpha = Mathf.Lerp( cg.alpha, 1, normalisedTime );

            yield return 0;
        }

        start = Time.unscaledTime;
        while ( black.alpha != 1 )
        {
            float elapsed = Time.unscaledTime - start;
            float normalisedTime = Mathf.Clamp( elapsed / alphaFadeSeconds, 0, 1 );

            black.alpha = Mathf.Lerp( black.alpha, 1, normalisedTime );

            yield return 0;
        }

        start = Time.unscaledTime;
        while ( context.alpha != 1 )
        {
            float elapsed = Time.unscaledTime - start;
            float normalisedTime = Mathf.Clamp( elapsed / alphaFadeSeconds, 0, 1 );

            context.alpha = Mathf.Lerp( context.alpha, 1, normalisedTime );

            yield return 0;
        }

        start = Time.unscaledTime;
        while ( panel.alpha != 1 )
        {
            float elapsed = Time.unscaledTime - start;
            float normalisedTime = Mathf.Clamp( elapsed / alphaFadeSeconds, 0, 1 );

            panel.alpha = Mathf.Lerp( panel.alpha, 1, normalisedTime );

            yield return 0;
        }

        cg.interactable = true;

        yield return true;
    }

    IEnumerator StopTime()
    {
        float start = Time.unscaledTime;
        while ( Time.timeScale != 0 )
        {
            float elapsed = Time.unscaledTime - start;
            float normalisedTime = Mathf.Clamp( elapsed / alphaFadeSeconds, 0, 1 );

            Time.timeScale = Mathf.Lerp( Time.timeScale, 0, normalisedTime );

            yield return 0;
        }

        yield return true;
    }

    // Use this for initialization
    void Start()
    {
        cg.alpha = 0;
        cg.interactable = false;
        black.alpha = 0;
        panel.alpha = 0;
        context.alpha = 0;
        // timeScale is global and keeps its value across scene loads, so a restart after death
        // would otherwise stay frozen.
        Time.timeScale = 1;
        player = FindObjectOfType<PlayerController>();
    }

    // Update is called once per frame
    void Update()
    {
        if ( !player.Alive && !activated )
        {
            StartCoroutine( "StopTime" );
            StartCoroutine( "EnableDeathScreen" );
        }
      
    }
}
