/*
 * Editor-created asset wrapping a single MissionData value.
 */
using UnityEngine;

namespace PlanetWars.Data {

    [CreateAssetMenuAttribute(menuName = "More/Mission Database", fileName = "Mission Database", order = 2)]
    public class MissionDatabase : AdvScriptableObject {
        public MissionData data;
    }

}
