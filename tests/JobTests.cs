/*
 * Checks the scene end to end: each test changes player properties, Input or a button script,
 * advances the engine with Frames where time matters, and asserts on the images, texts, canvas
 * groups, Time and scene index that GameScene exposes. Assertions made with no frame in between,
 * as for health and cooldowns, pass only if the scene reacts at once to the property setters.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Each job through the scene that the example builds, driven by input and frames.
/// </summary>
public class JobTests : SceneTests
{
    [Fact]
    public void CameraClosesSevenPercentEachFixedStep()
    {
        Assert.Equal(Quaternion.Euler(40, 45, 0), scene.Camera.rotation);
        Frames(1);
        Vector3 before = scene.Camera.position;
        float fixedTime = Time.fixedTime;
        // At 60 frames a second and a 0.02 s fixed step, a frame runs at most one FixedUpdate and
        // some frames run none (the frame at 1/60 s is one). This loop waits for the frame that
        // runs exactly one step, and so one 7% move.
        while (Time.fixedTime == fixedTime)
            Frames(1);
        Near(Vector3.Lerp(before, CameraTarget(before), 0.07f), scene.Camera.position);
    }

    [Fact]
    public void HealthDigitsShowCeiledHealth()
    {
        // 100 - 42.5 = 57.5, which is ceiled to 58 and shown over three digits as 0, 5, 8.
        scene.Player.Damage(42.5f);
        Assert.Equal("058", Digits());
    }

    [Fact]
    public void HealthTextShowsAtStartAndOnChange()
    {
        Assert.Equal("100", scene.HealthText.text);
        // 99.5 still ceils to 100; after 10 more damage, 89.5 ceils to 90.
        scene.Player.Damage(0.5f);
        Assert.Equal("100", scene.HealthText.text);
        scene.Player.Damage(10);
        Assert.Equal("90", scene.HealthText.text);
    }

    [Fact]
    public void CooldownBarFollowsPusherAndCooldowns()
    {
        // The fill is set before the pusher is turned on, and it still shows once the pusher is
        // on.
        scene.Player.PusherCooldownPercent = 0.4f;
        scene.Player.HasPush = true;
        Assert.Equal(new[] { "pusherOn", "pusherOff" }, scene.Cooldowns.Take(2).Select(i => i.sprite.name));
        Assert.Equal(0.4f, scene.Cooldowns[0].fillAmount);
        scene.Player.PusherCooldownPercent = 0.9f;
        scene.Player.DashCooldownPercent = 0.3f;
        Assert.Equal(0.9f, scene.Cooldowns[0].fillAmount);
        Assert.Equal(0.3f, scene.Cooldowns[2].fillAmount);
    }

    [Fact]
    public void DeathStopsTimeAndShowsTheScreen()
    {
        scene.Player.Damage(100);
        // Each layer fades in alphaFadeSeconds (0.1 s), so all is done within a second.
        Frames(60);
        Assert.Equal(0, Time.timeScale);
        Assert.All(scene.Death, g => Assert.Equal(1, g.alpha));
        Assert.True(scene.Death[0].interactable);
    }

    [Fact]
    public void WinStopsTimeAndShowsTheScreen()
    {
        scene.Player.Win = true;
        Frames(60);
        Assert.Equal(0, Time.timeScale);
        Assert.All(scene.Win, g => Assert.Equal(1, g.alpha));
        Assert.True(scene.Win[0].interactable && scene.Win[0].blocksRaycasts);
    }

    [Fact]
    public void CancelPausesAndResumes()
    {
        // A press lasts one frame, so resuming needs a second press.
        Input.PressButton("Cancel");
        Frames(1);
        Assert.True(scene.Pause.alpha == 1 && scene.Pause.blocksRaycasts && scene.Pause.interactable);
        Assert.Equal(0, Time.timeScale);
        Frames(5);
        Input.PressButton("Cancel");
        Frames(1);
        Assert.False(scene.Pause.alpha == 1 || scene.Pause.blocksRaycasts || scene.Pause.interactable);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void DialogTypesLetterByLetterThenHides()
    {
        Assert.Equal("", scene.DialogText.text);
        Assert.Equal(0, scene.Dialog.alpha);
        scene.Typer.SetDialog("Ann", "Hi", null, 0.1f, 1f);
        scene.Typer.ShowDialog();
        Assert.Equal("Ann", scene.PersonName.text);
        Assert.Equal(1, scene.Dialog.alpha);
        Frames(2);
        Assert.Equal("H", scene.DialogText.text);
        Frames(20);
        Assert.Equal("Hi", scene.DialogText.text);
        Assert.Equal(1, scene.Dialog.alpha);
        Frames(60);
        Assert.Equal(0, scene.Dialog.alpha);
    }

    [Fact]
    public void NavigationSelectsOnFirstInputOfItsAxis()
    {
        Frames(1);
        Assert.Null(scene.EventSystem.currentSelectedGameObject);
        Input.SetAxis("Horizontal", -1);
        Frames(1);
        Assert.Equal("PlayButton", scene.EventSystem.currentSelectedGameObject.name);
        // Horizontal stays at -1, because axes keep their values between frames.
        Input.SetAxis("Vertical", 1);
        Frames(1);
        // Both vertical scripts select on the same frame; NavigateInputt runs last.
        Assert.Equal("QuitButton", scene.EventSystem.currentSelectedGameObject.name);
    }

    [Fact]
    public void NoticeBobsAroundItsStartHeight()
    {
        Frames(10);
        Vector3 notice = scene.Notice.position;
        // 1 is the start height from GameScene, and 0.5 and 2 are the deltaHeight and animSpeed it
        // set; the values are compared to five decimals.
        Assert.Equal(1 + 0.5f * Mathf.Sin(Time.fixedTime * 2), notice.y, 5);
        Assert.Equal((2f, 3f), (notice.x, notice.z));
    }

    [Fact]
    public void LoadSceneByIndexLoadsThatScene()
    {
        // The load is synchronous: the new index and a new GameScene are in place when the call
        // returns.
        scene.LoadButton.LoadSceneByIndex(2);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.NotSame(scene, GameScene.Current);
    }

    [Fact]
    public void RestartAfterDeathGivesAFreshPlayerAndTime()
    {
        scene.Player.Damage(100);
        // Half a second into the fades, time is already slowed, so the last assertion checks that
        // the restart sets it back to 1.
        Frames(30);
        Assert.True(Time.timeScale < 1);
        scene.RestartButton.RestartCurrentScene();
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.True(GameScene.Current.Player.Alive);
        // The load cleared the engine's object list, so the only PlayerController found is the new
        // one.
        Assert.Same(GameScene.Current.Player, UnityEngine.Object.FindObjectOfType<PlayerController>());
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void QuitTellsTheHostToEnd()
    {
        bool quit = false;
        Action quitting = () => quit = true;
        Application.quitting += quitting;
        scene.QuitButton.Quit();
        // Removed again because the event is static and would otherwise keep firing this handler
        // in later tests.
        Application.quitting -= quitting;
        Assert.True(quit);
    }
}
