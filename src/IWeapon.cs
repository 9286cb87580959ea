/*
 * Declares what a weapon exposes: its range, an attack, and whether it can attack now.
 */
using UnityEngine;
using DigitalRuby.LightningBolt;

public interface IWeapon
{
    float GetRange();
    void Attack();
    bool AbleToAttack();
}
