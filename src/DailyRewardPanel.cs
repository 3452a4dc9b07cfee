/*
 * Fills the reward slots from a Rewards object, reusing the serialized RewardItem entries and
 * cloning the first one when more slots are needed. Slots beyond the reward count are deactivated,
 * so a null or empty reward list hides every slot.
 */
using UnityEngine;
using System.Collections.Generic;
using PlanetWars.Data.Rewards;
using PlanetWars.GUI;

public class DailyRewardPanel : MonoBehaviour 
{
    [SerializeField] Transform content;
    [SerializeField] List<RewardItem> items;

    /// <summary>
    /// Example: 5 rewards with 3 slots appends two clones and sets up all five with nothing hidden,
    /// while 2 rewards with 3 slots sets up slots 0–1 and hides slot 2.
    /// </summary>
    public void CreateRewardsPanel(Rewards rewards)
    {
        if (rewards != null && rewards.rewardList.Count > 0)
        {
            int index = 0;
            for (; index < rewards.rewardList.Count; index++)
            {
                if (index >= items.Count)
                    CreateItem();

                items[index].Setup(rewards.rewardList[index]);
            }
            TurnOffRestOfItems(index);
        }
        else
        {
            TurnOffRestOfItems(0);
        }
    }

    void TurnOffRestOfItems(int from)
    {
        for (int i = from; i < items.Count; i++)
        {
            items[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Needs at least one entry in items to clone. SetParent keeps world position by default, which
    /// can change local scale, so the scale is reset to one after reparenting.
    /// </summary>
    RewardItem CreateItem()
    {
        GameObject spawnedItem = Instantiate<GameObject>(items[0].gameObject);
        spawnedItem.transform.SetParent(content);
        spawnedItem.transform.localScale = Vector3.one;
        var richtItem = spawnedItem.GetComponent<RewardItem>();
        items.Add(richtItem);
        return richtItem;
    }
}
