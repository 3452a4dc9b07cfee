/*
 * Copies the secondary weapon ammo count into every listed Text whenever the ammo event fires. The
 * handler is added in Start and removed in OnDestroy, so the texts keep updating even while this
 * object is disabled.
 */
using PlanetWars.NewUI;
using UnityEngine;
using UnityEngine.UI;

public class SyncSecondaryWeaponAmmoCount : MonoBehaviour
{
    private string ammoCount;
    [SerializeField] Text[] ammoText;

	void Start ()
    {
        SecondaryWeaponButton_New.OnSecondaryWeaponAmmoUpdate += SetAmmoCount;
    }

    private void OnDestroy()
    {
        SecondaryWeaponButton_New.OnSecondaryWeaponAmmoUpdate -= SetAmmoCount;
    }

    void SetAmmoCount(int count)
    {
        foreach (Text text in ammoText)
        {
            // Every Text receives the same value, such as "12" for 12 rounds.
            text.text = count.ToString();
        }
    }
}
