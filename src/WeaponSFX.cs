/*
 * Base for weapon sound effects, which hooks HandleShoot to the cannon's OnCannonShoot event on
 * this same object. Subclasses override HandleShoot to react to each shot, typically through
 * audioSource.
 */
using UnityEngine;

public class WeaponSFX : MonoBehaviour
{

    protected AudioSource audioSource;

    protected PlanetWars.Player.ShootingSystem.CannonBase cannon;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        cannon = GetComponent<PlanetWars.Player.ShootingSystem.CannonBase>();

        cannon.OnCannonShoot += HandleShoot;
    }

    void OnDestroy()
    {
        // Removing the handler stops the cannon from calling into this component after it is
        // destroyed.
        cannon.OnCannonShoot -= HandleShoot;
    }

    protected virtual void HandleShoot() { }

}
