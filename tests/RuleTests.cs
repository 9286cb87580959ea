/*
 * Drives a freshly built scene frame by frame and checks camera follow, clamped health displays,
 * the cooldown bar, one-time end screens, dialog codes and menu selection. Each fact sets input or
 * scene state, advances frames through the base class, then checks what is shown. Some facts reset
 * values by hand so that a second start would show up.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules, branches and edge cases that the jobs rest on.
/// </summary>
public class RuleTests : SceneTests
{
    [Fact]
    public void CameraFollowsUntilTheMouseRayMissesTheFloor()
    {
        // Six hundred frames let the camera settle, so its position matches the blend that
        // CameraTarget computes from that same position.
        Frames(600);
        Near(CameraTarget(scene.Camera.position), scene.Camera.position);
        // A mouse far above the screen casts a ray that misses the floor, so a one-unit nudge on x
        // must survive thirty frames untouched.
        Input.mousePosition = new Vector3(960, 100000, 0);
        Vector3 held = scene.Camera.position;
        scene.Camera.position = held + new Vector3(1, 0, 0);
        Frames(30);
        Assert.Equal(held + new Vector3(1, 0, 0), scene.Camera.position);
    }

    [Fact]
    public void HealthIsClampedOnBothDisplays()
    {
        scene.Player.PlayerHealth = 1500;
        Assert.Equal(("999", "999"), (Digits(), scene.HealthText.text));
        // From 1500, damage of 1600 goes below zero, which both displays show as zero.
        scene.Player.Damage(1600);
        Assert.Equal(("000", "0"), (Digits(), scene.HealthText.text));
    }

    [Fact]
    public void CooldownBarShowsNoAbilityWithoutPushOrPull()
    {
        Assert.Equal(new[] { "noAbility", "noAbility" }, scene.Cooldowns.Take(2).Select(i => i.sprite.name));
        scene.Player.PusherCooldownPercent = 0.5f;
        // Setting HasPull brings up pusherOn with the 0.5 fill set earlier. Clearing it returns
        // both slots to noAbility and empties the fill.
        scene.Player.HasPull = true;
        Assert.Equal(("pusherOn", 0.5f), (scene.Cooldowns[0].sprite.name, scene.Cooldowns[0].fillAmount));
        scene.Player.HasPull = false;
        Assert.Equal(("noAbility", "noAbility", 0f), (scene.Cooldowns[0].sprite.name, scene.Cooldowns[1].sprite.name, scene.Cooldowns[0].fillAmount));
    }

    [Fact]
    public void DeathAndWinScreensStartOnce()
    {
        scene.Player.Damage(100);
        scene.Player.Win = true;
        Frames(2000);
        // Both screens have finished, so time scale and alpha are reset by hand. A screen that
        // started again would change them within the next 100 frames.
        Time.timeScale = 1;
        scene.Death[0].alpha = 0.5f;
        scene.Win[0].alpha = 0.5f;
        Frames(100);
        Assert.Equal((1f, 0.5f, 0.5f), (Time.timeScale, scene.Death[0].alpha, scene.Win[0].alpha));
    }

    [Fact]
    public void DialogCodesChangeTimingAndAreNotShown()
    {
        // Codes are read the same on a machine whose decimal separator is a comma.
        CultureInfo culture = CultureInfo.CurrentCulture;
        // German culture uses a comma as the decimal separator, yet endDelay=0.5 must still be
        // read as a half.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        scene.Typer.SetDialog("Ann", "{delay=0}ab{color=red}c{endDelay=0.5}", null, 5f, 100f);
        scene.Typer.ShowDialog();
        Frames(40);
        Assert.Equal("abc", scene.DialogText.text);
        Assert.Equal(1, scene.Dialog.alpha);
        Frames(40);
        Assert.Equal(0, scene.Dialog.alpha);
        CultureInfo.CurrentCulture = culture;
    }

    [Fact]
    public void DialogEntriesPlayOnceInOrderAndCanBeSkipped()
    {
        scene.Typer.SetDialog("Ann", "first line", null, 1f, 0f);
        scene.Typer.SetDialog("Bob", "ok", null, 0f, 0f);
        scene.Typer.ShowDialog();
        Frames(10);
        Assert.Equal("f", scene.DialogText.text);
        // A second call while the first entry is still typing skips to the next entry, which
        // starts empty.
        scene.Typer.ShowDialog();
        Assert.Equal(("Bob", ""), (scene.PersonName.text, scene.DialogText.text));
        Frames(10);
        Assert.Equal("ok", scene.DialogText.text);
        // Calling past the last entry clears both texts while alpha is still 1. The dialog then
        // fades within two frames.
        scene.Typer.ShowDialog();
        Assert.Equal(("", "", 1f), (scene.PersonName.text, scene.DialogText.text, scene.Dialog.alpha));
        Frames(2);
        Assert.Equal(0, scene.Dialog.alpha);
    }

    [Fact]
    public void NavigationSelectsOnceAndAgainAfterTheMenuIsShown()
    {
        // Horizontal input makes the first selection. Once cleared, it returns only after the menu
        // is hidden and shown again.
        Input.SetAxis("Horizontal", 1);
        Frames(1);
        scene.EventSystem.SetSelectedGameObject(null);
        Frames(1);
        Assert.Null(scene.EventSystem.currentSelectedGameObject);
        scene.Menu.SetActive(false);
        Frames(1);
        Assert.Null(scene.EventSystem.currentSelectedGameObject);
        scene.Menu.SetActive(true);
        Frames(1);
        Assert.Equal("PlayButton", scene.EventSystem.currentSelectedGameObject.name);
    }
}
