/*
 * Fills a set of RewardItem views from a reward list, either one item per reward or one item per
 * reward type with amounts added together. Items are reused by position, extra ones are cloned
 * from the first item, and unused ones are hidden.
 */
using System.Collections.Generic;
using PlanetWars.Data.Rewards;
using UnityEngine;

namespace PlanetWars.GUI
{
	public class RewardPanel : MonoBehaviour
	{

		[SerializeField]
		private Transform content;

		[SerializeField]
		private List<RewardItem> items;

		[SerializeField]
		private bool groupRewards = true;

		private Dictionary<RewardType, RewardItem>	grupedItems = new Dictionary<RewardType, RewardItem>();

		public void SetRewards( List<RewardElement> rewards )
		{
			// Every item is reset first, so grouped AddReward calls start from an empty item.
			ResetAllRewardItems();

			if (groupRewards)
			{
				SetGrupedRewards(rewards);
			}
			else
			{
				SetSingleRewards(rewards);
			}
		}

		private void SetSingleRewards( List<RewardElement> rewards )
		{
			if (rewards != null && rewards.Count > 0)
			{
				int	i = 0;

				// i is declared outside the loop so that, after it ends, it tells how many items
				// are in use and where hiding begins.
				for (; i < rewards.Count; i++)
				{
					if (i >= items.Count)
					{
						CreateItem();
					}
					
					items[i].Setup(rewards[i]);
				}
				TurnOffRestOfItems(i);
			}
			else
			{
				TurnOffRestOfItems(0);
			}
		}

		private void SetGrupedRewards( List<RewardElement> rewards )
		{
			int	i = 0;
			if (rewards != null && rewards.Count > 0)
			{
				// Maps each reward type to the item that collects it; the next free item index i
				// grows only when a new type is seen.
				grupedItems = new Dictionary<RewardType, RewardItem>();

				for (int j = 0; j < rewards.Count; j++)
				{
					RewardElement rewardElement = rewards[j];

					RewardItem item;

					if (grupedItems.ContainsKey(rewardElement.rewardType))
					{
						item = grupedItems[rewardElement.rewardType];
					}
					else
					{
						if (i < items.Count)
						{
							item = items[i];
						}
						else
						{
							item = CreateItem();
						}

						i++;

						grupedItems.Add(rewardElement.rewardType, item);
					}

					item.AddReward(rewardElement);
				}
			}

			TurnOffRestOfItems(grupedItems.Count);
		}

		/// <summary>
		/// Hides every item from index from to the end; items below from are left as they are.
		/// </summary>
		private void TurnOffRestOfItems( int from )
		{
			for (int i = from; i < items.Count; i++)
			{
				items[i].gameObject.SetActive(false);
			}
		}

		private void ResetAllRewardItems()
		{
			foreach (RewardItem item in items)
			{
				item.ResetItem();
			}
		}

		private RewardItem CreateItem()
		{
			// Clones the first item, so items needs at least one entry; the clone is also appended
			// to items.
			GameObject	go = Instantiate(items[0].gameObject);
			go.transform.SetParent(content);
			// Reset to one after reparenting to content, so the clone is not drawn at a different
			// scale.
			go.transform.localScale = Vector3.one;

			RewardItem item = go.GetComponent<RewardItem>();
			items.Add(item);
			
			return item;
		}

	}
}
