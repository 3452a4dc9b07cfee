/*
 * Applies a skin by replacing renderer material slots. Entry i of skinId sets slot i to the skin
 * material at index materialIds, and entries with change turned off keep their current material.
 */
using System.Collections.Generic;
using PlanetWars.Data;
using UnityEngine;

namespace PlanetWars.Player
{
	public class SkinChanger : MonoBehaviour
	{
		private MeshRenderer meshRenderer;

		[SerializeField]
		private SkinId[] skinId;

		private MeshRenderer Renderer
		{
			get
			{
				if (meshRenderer == null)
				{
					meshRenderer = GetComponent<MeshRenderer>();
				}
				return meshRenderer;
			}
		}

		public void ChanageSkin(Skin skin)
		{
			Material[] mats = Renderer.materials;
			List<Material> skinMats = skin.SkinMaterials;
			for (int i = 0; i < skinId.Length; i++)
			{
				if (skinId[i].change)
				{
					int materialId = skinId[i].materialIds;
					mats[i] = skinMats[materialId];
				}
			}
			// Renderer.materials hands back a copy of the array, so it must be assigned back for
			// the changes to show.
			Renderer.materials = mats;
		}

		[System.Serializable]
		public class SkinId
		{
			public int materialIds;
			public bool change = true;
		}
	}
}
