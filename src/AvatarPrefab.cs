/*
 * Avatar picker entry that, when selected, stores its list index as the player's avatar and tells
 * the statistics panel to refresh.
 */
using UnityEngine;
using UnityEngine.UI;
using PlanetWars;
using PlanetWars.GUI;

public class AvatarPrefab : MonoBehaviour
{
	private int i;
	[SerializeField]
	private Image avatarImage;

	public void Setup(int i, Sprite avatar)
	{
		this.i = i;
		avatarImage.sprite = avatar;
	}

	public void OnSelect()
	{
		PlayerData.Data.avatarSpriteId = i;
		Object.FindObjectOfType<StatisticsPanel>().OnAvatarChanged();
	}
}
