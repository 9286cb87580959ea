/*
 * Queues dialog lines and types them one character at a time into a UI panel that is shown and
 * hidden through its CanvasGroup. Callers add lines with SetDialog, then each ShowDialog call
 * takes the oldest queued line, loads it through InitDialog and restarts the TypeText coroutine.
 * TypeText reads inline codes of the form {name=value} that change the letter or end delay partway
 * through a line. The letterPause and endDelay fields are shared, so every line and every code
 * overwrites them.
 */
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TextTyper : MonoBehaviour
{
    public Sprite defaultAvatarSprite;
    private List<Dialog> dialogs = new List<Dialog>();
    private string message;
    private Text person;
    private Text dialog;
    private Image avatar;
    private CanvasGroup cg;
    private bool playing;

    public float letterPause = 0.1f;
    public float endDelay = 5f;

    /// <summary>
    /// Needs children named PersonName, DialogText and DialogImage and a CanvasGroup on this
    /// object; if any is missing, the assignments below throw. The panel starts hidden with its
    /// text cleared.
    /// </summary>
    private void Awake()
    {
        List<Text> txts = GetComponentsInChildren<Text>().ToList();

        person = txts.Find(t => t.name == "PersonName");
        dialog = txts.Find(t => t.name == "DialogText");

        List<Image> imgs = GetComponentsInChildren<Image>().ToList();

        avatar = imgs.Find(i => i.name == "DialogImage");
        cg = GetComponent<CanvasGroup>();

        avatar.sprite = this.defaultAvatarSprite;
        message = dialog.text;
        dialog.text = string.Empty;

        cg.alpha = 0;
        playing = false;
    }

    /// <summary>
    /// Appends to the queue only; nothing shows until ShowDialog. The default delays match the
    /// field defaults.
    /// </summary>
    public void SetDialog(string person, string dialog, Sprite sprite, float delay = 0.1f, float endDelay = 5f)
    {
        Dialog dlg = new Dialog
        {
            Person = person,
            Avatar = sprite,
            Text = dialog,
            Delay = delay,
            EndDelay = endDelay
        };

        this.dialogs.Add(dlg);
    }

    /// <summary>
    /// Loads a line into the shared fields and removes it from the queue. With null, as when the
    /// queue is empty, it blanks everything and zeroes both delays, so TypeText types nothing and
    /// hides the panel again within a few frames.
    /// </summary>
    private void InitDialog(Dialog d)
    {
        if (d != null)
        {
            this.person.text = d.Person;
            this.message = d.Text;
            this.avatar.sprite = d.Avatar;
            this.letterPause = d.Delay;
            this.endDelay = d.EndDelay;
            this.dialogs.Remove(d);
        }

        else
        {
            this.person.text = string.Empty;
            this.message = string.Empty;
            this.avatar.sprite = this.defaultAvatarSprite;
            this.letterPause = 0;
            this.endDelay = 0;
        }
    }

    /// <summary>
    /// Stopping any running typing first keeps two coroutines from appending to the same text.
    /// </summary>
    public void ShowDialog()
    {
        if (this.playing)
            StopAllCoroutines();

        this.InitDialog(this.dialogs.FirstOrDefault());

        this.dialog.text = string.Empty;
        cg.alpha = 1;
        StartCoroutine(TypeText());
    }

    /// <summary>
    /// Normal types characters, ModifierName collects text after '{' up to '=', and ModifierValue
    /// collects text up to '}'.
    /// </summary>
    private enum ReadState { Normal, ModifierName, ModifierValue }

    internal class Dialog
    {
        public string Person { get; set; }
        public string Text { get; set; }
        public Sprite Avatar { get; set; }
        public float Delay { get; set; }
        public float EndDelay { get; set; }
    }

    /// <summary>
    /// Example: "Hi{delay=0.5}yo" types H and i letterPause apart, swallows the code while setting
    /// letterPause to 0.5, then types y and o half a second apart. Code characters are never shown,
    /// but each still costs a frame.
    /// </summary>
    private IEnumerator TypeText()
    {
        playing = true;
        ReadState rs = ReadState.Normal;
        string modifier = string.Empty;
        string value = string.Empty;

        foreach (char letter in message.ToCharArray())
        {
            switch (rs)
            {
                case ReadState.Normal:
                    yield return 0;
                    if (letter == '{')
                    {
                        rs = ReadState.ModifierName;
                    }

                    else
                    {
                        this.dialog.text += letter;
                        yield return new WaitForSeconds(letterPause);
                    }
                    break;

                case ReadState.ModifierName:
                    yield return 0;

                    if (letter == '=')
                        rs = ReadState.ModifierValue;

                    else
                        modifier += letter;

                    break;

                case ReadState.ModifierValue:
                    yield return 0;

                    if (letter == '}')
                    {
                        switch (modifier)
                        {
                            case "delay":
                                // Codes use a dot on any locale; float.Parse throws on text that
                                // isn't a number, which stops the coroutine with the panel still
                                // visible.
                                this.letterPause = float.Parse(value, CultureInfo.InvariantCulture);
                                break;

                            case "endDelay":
                                this.endDelay = float.Parse(value, CultureInfo.InvariantCulture);
                                break;
                            // Unknown names are dropped, but the state still resets below.
                            default:
                                break;
                        }

                        modifier = string.Empty;
                        value = string.Empty;
                        rs = ReadState.Normal;
                    }

                    else
                        value += letter;

                    break;

                default:
                    break;
            }
        }

        // A code left unclosed at the end of the message is discarded; the panel stays up for
        // endDelay before hiding.
        yield return new WaitForSeconds(endDelay);

        cg.alpha = 0;
        playing = false;

        yield return 0;
    }
}
