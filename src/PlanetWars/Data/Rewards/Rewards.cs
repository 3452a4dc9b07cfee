/*
 * Asset holding a list of reward elements. GrantReward calls Grant on each element in list order,
 * and an empty list grants nothing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PlanetWars.Data.Rewards
{
    [CreateAssetMenu(menuName = "More/Create Rewards", fileName = "Rewards")]
    public class Rewards : ScriptableObject
    {
        [SerializeField] public List<RewardElement> rewardList = new List<RewardElement>();

        public void GrantReward()
        {
            foreach (RewardElement element in rewardList)
            {
                element.Grant();
            }
        }
    }
}
