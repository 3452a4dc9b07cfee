/*
 * On start, clears all saved data if the menu tutorial flag is zero.
 */
using ElsaFen.Serialization;
using UnityEngine;

public class ResetData : MonoBehaviour
{
    void Start()
    {
        if (PlayerData.Data.menuTutorialCompleted == 0)
        {
            SerializationSystem.ClearData();
        }
    }
}
