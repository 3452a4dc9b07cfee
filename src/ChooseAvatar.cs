/*
 * Spawns one picker entry per avatar sprite, each given its list index; after the first call, the
 * spawned flag makes later calls do nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using ElsaFen.UI;
using UnityEngine.UI;

public class ChooseAvatar : MonoBehaviour
{
	public GameObject avatarPrefab;
	public Transform scrollView;
	private bool spawned;

	public void SpawnAvatars(List<Sprite> avatars)
	{
		if (!spawned)
		{
			for (int i = 0; i < avatars.Count; i++)
			{
				AvatarPrefab avatar = Instantiate(avatarPrefab).GetComponent<AvatarPrefab>();
				avatar.transform.SetParent(scrollView, false);
				avatar.Setup(i, avatars[i]);
			}
			spawned = true;
		}
	}
}
