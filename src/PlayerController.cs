using System.ComponentModel;
using UnityEngine;

/// <summary>
/// Holds the player's health, win state, pusher abilities and cooldowns, and raises PropertyChanged
/// so the HUD updates without polling.
/// </summary>
public class PlayerController : MonoBehaviour, INotifyPropertyChanged, IDamageable
{
    public event PropertyChangedEventHandler PropertyChanged;

    [SerializeField] float playerHealth = 100f;
    [SerializeField] bool win;
    [SerializeField] bool hasPush;
    [SerializeField] bool hasPull;
    [SerializeField] float pusherCooldownPercent;
    [SerializeField] float dashCooldownPercent;

    public float PlayerHealth
    {
        get { return playerHealth; }
        set { playerHealth = value; OnPropertyChanged("PlayerHealth"); }
    }

    public bool Alive
    {
        get { return playerHealth > 0; }
    }

    public bool Win
    {
        get { return win; }
        set { win = value; OnPropertyChanged("Win"); }
    }

    // Push and pull both count as the pusher, which the cooldown bar listens for as "HasPusher".
    public bool HasPush
    {
        get { return hasPush; }
        set { hasPush = value; OnPropertyChanged("HasPusher"); }
    }

    public bool HasPull
    {
        get { return hasPull; }
        set { hasPull = value; OnPropertyChanged("HasPusher"); }
    }

    // Fill of the cooldown icons, 0 to 1.
    public float PusherCooldownPercent
    {
        get { return pusherCooldownPercent; }
        set { pusherCooldownPercent = value; OnPropertyChanged("PusherCooldownPercent"); }
    }

    public float DashCooldownPercent
    {
        get { return dashCooldownPercent; }
        set { dashCooldownPercent = value; OnPropertyChanged("DashCooldownPercent"); }
    }

    public void Damage(float dmg)
    {
        PlayerHealth -= dmg;
    }

    void OnPropertyChanged(string propertyName)
    {
        if (PropertyChanged != null)
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }
}
