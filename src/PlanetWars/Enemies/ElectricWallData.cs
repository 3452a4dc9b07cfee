/*
 * Designer-made asset configuring electric walls: particle prefab, particle heights and wall
 * height.
 */
using UnityEngine;

namespace PlanetWars.Enemies
{
	[CreateAssetMenu(fileName = "ElectricWallData1", menuName = "More/ElectricWallData", order = 1)] 
	public class ElectricWallData : ScriptableObject {
		public GameObject particle; //prefab
		public float[] particlesHeights;
		public float wallHeight;
	}
}
