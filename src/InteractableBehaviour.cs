/*
 * Declares small capability interfaces that objects can implement to take damage, be immobilised,
 * act as lockable doors, be pushed or pulled, or react.
 */
using UnityEngine;
using DigitalRuby.LightningBolt;

public interface IDamageable
{
    void Damage(float dmg);
}

public interface IImmobilisable
{
    void Immobilise(float time); 
}

public interface IDoors
{
    void Lock();
    void Unlock();
    void Open();
    void Close();
}

public interface IPushSpecial
{
    void push(Vector3 pushVector);
    void pull(Vector3 pullVector);
}

public interface IReactable
{
    void React();
    void React2();
    void ChangeReact();
}
