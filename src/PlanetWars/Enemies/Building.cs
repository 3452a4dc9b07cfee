/*
 * A destructible building that scores with the global building value. When useTiers is set, Awake
 * takes its Hp from the tier database entry at tierId.
 */
using UnityEngine;

namespace PlanetWars.Enemies {
    public class Building : DestructibleObject {
        protected override void GetScoreValue() {
            scoreValue = Mathf.RoundToInt(DataCenter.globalScoreValues.Get.buildingValue * ScoreMultipler());
        }

        protected override void Awake() {
            base.Awake();

            if(useTiers) { 
                // This runs after base Awake, so the tier value replaces any Hp set earlier.
                Hp = DataCenter.tiersDatabase.Get.buildingTiers[tierId].Hp;
            }
        }


        protected override void OnDestroy() { 
            base.OnDestroy();
        }
    }
}
