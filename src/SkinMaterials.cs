/*
 * Asset created from the More menu that holds a list of skin materials.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Skin Materials", menuName = "More/Skin Materials", order = 3)]
public class SkinMaterials : ScriptableObject
{
	public List<Material> materials;
}
