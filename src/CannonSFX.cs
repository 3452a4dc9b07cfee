/*
 * On each shot, plays the source's own clip once unless sound is muted.
 */
using UnityEngine;

public class CannonSFX : WeaponSFX
{
    protected override void HandleShoot()
    {

        if (PlayerData.Data.soundMuted == 0)
        {
            audioSource.PlayOneShot(audioSource.clip);
        }
    }
}
