using System.ComponentModel;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows health as plain text, clamped to 0 to 999.
/// </summary>
[RequireComponent(typeof(Text))]
public class HealthGUI2 : MonoBehaviour {

    // Reference to player controller
    PlayerController player;
    Text text;

    // Private int to store HP
    int hp;

	// Use this for initialization
	void Start () {
        // Get Player
        player = FindObjectOfType<PlayerController>();
        player.PropertyChanged += Player_PropertyChanged;
        // Get Text component
        text = GetComponent<Text>();

        // Sets the text immediately, since no event may arrive before the first change.
        hp = Mathf.CeilToInt(player.PlayerHealth);

        // Update GUI
        UpdateHP();
	}

    // PlayerHealth_PropertyChanged event
    private void Player_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        switch (e.PropertyName)
        {
            case "PlayerHealth":
                // Rounded up so any health above zero shows at least 1.
                hp = Mathf.CeilToInt(player.PlayerHealth);
                UpdateHP();
                break;
        }
    }

    // Update Singular Text
    void UpdateHP()
    {
        // Clamp
        hp = Mathf.Clamp(hp, 0, 999);
        text.text = hp.ToString();

    }

}
