using ElsaFen.Localization;
using PlanetWars.Data.Rewards;
using UnityEngine;
using UnityEngine.UI;

namespace PlanetWars.GUI
{
	/// <summary>
	/// One reward row: the reward type's name (its enum name is the localisation key) and the
	/// amount. Rows of a grouped list add up the amounts of one type.
	/// </summary>
	public class RewardItem : MonoBehaviour
	{
		[SerializeField]
		private LocalizationText nameText;

		[SerializeField]
		private Text amountText;

		private int amount;

		/// <summary>
		/// Shows this reward alone and makes the row visible.
		/// </summary>
		public void Setup( RewardElement reward )
		{
			amount = reward.amount;
			Show(reward.rewardType);
		}

		/// <summary>
		/// Adds the reward's amount to the row and makes the row visible.
		/// </summary>
		public void AddReward( RewardElement reward )
		{
			amount += reward.amount;
			Show(reward.rewardType);
		}

		public void ResetItem()
		{
			amount = 0;
			if (amountText != null)
			{
				amountText.text = string.Empty;
			}
		}

		private void Show( RewardType rewardType )
		{
			gameObject.SetActive(true);
			if (nameText != null)
			{
				nameText.Key = rewardType.ToString();
			}
			if (amountText != null)
			{
				amountText.text = "+" + amount;
			}
		}
	}
}
