using System.ComponentModel;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Draws health as three digit images picked from a sprite array.
/// </summary>
public class HealthGUI : MonoBehaviour {

    // Take in sprites via Insepctor;
    public Sprite[] sprites;
    // Reference to Player
    PlayerController player;
    // References to image components of children
    Image hundreds;
    Image tens;
    Image ones;

    // Private variable to store health
    int hp;

	// Use this for initialization
	void Start () {
        // Get reference to player controller
        player = FindObjectOfType<PlayerController>();
        player.PropertyChanged += Player_PropertyChanged;

        // Find reference to the children image components and instantiate the private fields above
        Image[] images = GetComponentsInChildren<Image>();

        foreach (Image image in images)
        {
            switch (image.name)
            {
                case "HealthHundreds":
                    hundreds = image;
                    break;
                case "HealthTens":
                    tens = image;
                    break;
                case "HealthOnes":
                    ones = image;
                    break;
            }
        }

        // Draws the digits at once, since no event may arrive before the first change.
        hp = Mathf.CeilToInt(player.PlayerHealth);
        UpdateHP();
    }

    // PlayerHealth PropertyChanged event
    private void Player_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Depending on which property we changed,
        switch (e.PropertyName)
        {
            case "PlayerHealth":
                // Reassign to private field
                hp = Mathf.CeilToInt(player.PlayerHealth);
                // Update painful sprites
                UpdateHP();
                break;
        }
    }

    /// <summary>
    /// sprites must hold at least ten entries, indexed by digit 0 to 9.
    /// </summary>
    void UpdateHP()
    {
        // Cap it at 999
        hp = Mathf.Clamp(hp, 0, 999);

        // Length of array is 10 
        // Check how many decmial places / magnitude
        int val = hp;
        // For hp 257: ones 7, then 25 gives tens 5, then 2 gives hundreds 2.
        int calc = val % 10;

        ones.sprite = sprites[calc];

        val = val / 10;
        calc = val % 10;
        tens.sprite = sprites[calc];

        val = val / 10;
        calc = val % 10;
        hundreds.sprite = sprites[calc];

    }
}
