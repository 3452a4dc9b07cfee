/*
 * Time-limited boost. Buy charges the price, stores a Boost keyed by productId that expires
 * hoursToExpire from now, and raises OnBoostBought. A second boost with the same id is unavailable
 * while one is active.
 */
using UnityEngine;
using System;
using PlanetWars.Data;
using ElsaFen.Serialization;

namespace PlanetWars.Data
{
	public class ExpiringItem : ShopItem
	{
		public static Action OnBoostBought = delegate
		{

		};

		public int hoursToExpire;


		public ExpiringItem ()
		{
		}

		public override void Buy (BuyType buyType)
		{
			base.Buy (buyType);
			PlayerData.Data.boosts.Add(new Boost(productId, DateTime.Now.AddHours(hoursToExpire).ToString()));
			OnBoostBought();
		}

		public override bool IsAvailableToBuy ()
		{
			return !PlayerData.HasActiveBoostOfType(productId);
		}
	}
}
