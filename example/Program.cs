/*
 * Drives the game from standard input: each line is split into up to three words and dispatched by
 * Run, which changes input, the player or the UI, and returns false for words it does not know.
 * Only "frames" advances the engine, running that many frames and then printing the scene's state,
 * so other commands show their effect at the next print. A missing word or a bad number is
 * reported as an unknown command and the loop goes on until input ends or Application.Quit fires.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The game's start: loads the scene, then runs it from commands read one a line until the input
/// ends or the game quits.
/// </summary>
public static class Program
{
    /// <summary>
    /// Set by the quitting event and checked before each read, so a quit command ends the loop
    /// after its own line.
    /// </summary>
    static bool quit;

    public static void Main()
    {
        Application.quitting += () => quit = true;
        GameScene.Start();
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            // The count of 3 keeps the rest of the line as the third word, so "say Ann Hello
            // there" gives say, Ann and "Hello there".
            string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                // A blank line gives no words and is skipped without a message.
                if (words.Length > 0 && !Run(words))
                    Console.WriteLine("unknown command: " + line);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("unknown command: " + line);
            }
        }
    }

    static bool Run(string[] words)
    {
        // Read on each command, so after a load or restart the next command acts on the new scene.
        GameScene scene = GameScene.Current;
        switch (words[0])
        {
            case "frames":
                // A count of zero or below runs no frame but still prints.
                for (int i = int.Parse(words[1]); i > 0; i--)
                    Engine.Frame();
                Print(scene);
                return true;
            case "mouse":
                Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0);
                return true;
            case "axis":
                // An axis keeps its value across frames until it is set again, while a pressed
                // button counts only for the next frame.
                Input.SetAxis(words[1], Number(words[2]));
                return true;
            case "press":
                Input.PressButton(words[1]);
                return true;
            case "damage":
                scene.Player.Damage(Number(words[1]));
                return true;
            case "win":
                scene.Player.Win = true;
                return true;
            // A second word other than on or off matches no case, and the line is reported as
            // unknown.
            case "pusher" when words[1] == "on" || words[1] == "off":
                scene.Player.HasPush = words[1] == "on";
                return true;
            case "cooldown" when words[1] == "pusher":
                scene.Player.PusherCooldownPercent = Number(words[2]);
                return true;
            case "cooldown" when words[1] == "dash":
                scene.Player.DashCooldownPercent = Number(words[2]);
                return true;
            case "say":
                // The avatar is a sprite named after the speaker; without a third word the text is
                // empty.
                scene.Typer.SetDialog(words[1], words.Length > 2 ? words[2] : "", new Sprite { name = words[1] });
                return true;
            case "talk":
                scene.Typer.ShowDialog();
                return true;
            case "menu" when words[1] == "on" || words[1] == "off":
                scene.Menu.SetActive(words[1] == "on");
                return true;
            case "click" when words[1] == "load":
                scene.LoadButton.LoadSceneByIndex(int.Parse(words[2]));
                return true;
            case "click" when words[1] == "restart":
                scene.RestartButton.RestartCurrentScene();
                return true;
            case "click" when words[1] == "quit":
                scene.QuitButton.Quit();
                return true;
        }
        return false;
    }

    // The scene's state, one line a part.
    static void Print(GameScene scene)
    {
        Vector3 camera = scene.Camera.position;
        Console.WriteLine("camera " + F(camera.x) + " " + F(camera.y) + " " + F(camera.z));
        Console.WriteLine("notice " + F(scene.Notice.position.y));
        Console.WriteLine("health digits " + string.Join(" ", scene.HealthDigits.Select(Name)) + " text " + scene.HealthText.text);
        Console.WriteLine("cooldown pusher " + Name(scene.Cooldowns[1]) + "/" + Name(scene.Cooldowns[0]) + " " + F(scene.Cooldowns[0].fillAmount)
            + " dash " + Name(scene.Cooldowns[3]) + "/" + Name(scene.Cooldowns[2]) + " " + F(scene.Cooldowns[2].fillAmount));
        Console.WriteLine("pause " + F(scene.Pause.alpha) + " interactable " + scene.Pause.interactable);
        Console.WriteLine("death " + Groups(scene.Death));
        Console.WriteLine("win " + Groups(scene.Win));
        Console.WriteLine("timeScale " + F(Time.timeScale));
        Console.WriteLine("dialog " + scene.PersonName.text + ": \"" + scene.DialogText.text + "\" " + F(scene.Dialog.alpha));
        Console.WriteLine("selected " + (scene.EventSystem.currentSelectedGameObject?.name ?? "none"));
        Console.WriteLine("scene " + SceneManager.GetActiveScene().buildIndex);
    }

    static string Groups(CanvasGroup[] groups)
    {
        // All four alphas in screen, Black, Context, Panel order, then only the screen group's
        // flag, e.g. "1.00 1.00 1.00 1.00 interactable True".
        return string.Join(" ", groups.Select(g => F(g.alpha))) + " interactable " + groups[0].interactable;
    }

    static string Name(UnityEngine.UI.Image image)
    {
        return image.sprite?.name ?? "none";
    }

    static string F(float value)
    {
        // Two decimals in the invariant culture, so 0.5 prints as 0.50 whatever the locale.
        return value.ToString("0.00", CultureInfo.InvariantCulture);
    }

    static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }
}
