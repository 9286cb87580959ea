using System.ComponentModel;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows pusher and dash cooldown icons by listening to the player's PropertyChanged event instead
/// of polling.
/// </summary>
public class CooldownBarBehaviour : MonoBehaviour {

    // Take in sprites through Inspector
    public Sprite noAbility;
    public Sprite pusherOn;
    public Sprite pusherOff;
    public Sprite dashOn;
    public Sprite dashOff;

    // Get a reference to Player Controller
    PlayerController player;

    // References to image components in children
    Image cooldownPusherFront;
    Image cooldownPusherBack;
    Image cooldownDashFront;
    Image cooldownDashBack;

    // Use this for initialization
    void Start() {
        // Get reference to player controller
        player = FindObjectOfType<PlayerController>();
        // Subscribed before the images are found, so a change raised in between would hit null
        // image fields.
        player.PropertyChanged += Player_PropertyChanged;

        // ASSUMPTION: This is attached to the Canvas
        // Find the canvas' children which should be attached with Image components
        Image[] images = GetComponentsInChildren<Image>();

        // Images are matched by exact GameObject name; a renamed child leaves its field null.
        foreach (Image image in images) {
            switch (image.name) {
                case "CooldownPusherFront":
                    cooldownPusherFront = image;
                    break;
                case "CooldownPusherBack":
                    cooldownPusherBack = image;
                    break;
                case "CooldownDashFront":
                    cooldownDashFront = image;
                    break;
                case "CooldownDashBack":
                    cooldownDashBack = image;
                    break;
            }
        }


        // Check if player has Pusher
        if (player.HasPush || player.HasPull) {
            // Set sprite to Pusher On/Off
            cooldownPusherBack.sprite = pusherOff;
            cooldownPusherFront.sprite = pusherOn;
            cooldownPusherFront.fillAmount = player.PusherCooldownPercent;
        }
        else {
            // Set sprite to None
            cooldownPusherBack.sprite = noAbility;
            cooldownPusherFront.sprite = noAbility;
            cooldownPusherFront.fillAmount = 0;
        }

    }

    // Player.PropertyChanged event
    private void Player_PropertyChanged(object sender, PropertyChangedEventArgs e) {
        // Property names are compared as strings and must match what the player raises exactly.
        switch (e.PropertyName) {
            // Repeats the setup from Start so the icon follows the pusher being gained or lost.
            case "HasPusher":
            // Check if player has Pusher
            if (player.HasPush || player.HasPull) {
                // Set sprite to Pusher On/Off
                cooldownPusherBack.sprite = pusherOff;
                cooldownPusherFront.sprite = pusherOn;
                cooldownPusherFront.fillAmount = player.PusherCooldownPercent;
            } else {
                // Set sprite to None
                cooldownPusherBack.sprite = noAbility;
                cooldownPusherFront.sprite = noAbility;
                cooldownPusherFront.fillAmount = 0;
            }
            break;
            case "HasDash":
            break;
            case "PusherCooldownPercent":
            cooldownPusherFront.fillAmount = player.PusherCooldownPercent;
            break;
            case "DashCooldownPercent":
            cooldownDashFront.fillAmount = player.DashCooldownPercent;
            break;
        }
    }

}
