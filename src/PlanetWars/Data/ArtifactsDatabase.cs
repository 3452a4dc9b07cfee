/*
 * Asset listing the game's artifacts. The list is edited in the Inspector and read through
 * ArtifactList.
 */
using UnityEngine;
using System.Collections.Generic;

namespace PlanetWars.Data
{
    [CreateAssetMenuAttribute(menuName = "More/Artifacts Database", fileName = "ARTIFACTS_DATABASE", order = 1)]
    public class ArtifactsDatabase : AdvScriptableObject
    {
        /// <summary>
        /// Private but serialized, so it is set in the Inspector while code gets only a getter.
        /// </summary>
        [SerializeField]
		List<ArtifactCore> artifactList;

        public ArtifactsDatabase(List<ArtifactCore> artifactList)
        {
            this.artifactList = artifactList;
        }

        /// <summary>
        /// Returns the stored list itself, not a copy, so changes made by callers affect the asset.
        /// </summary>
        public List<ArtifactCore> ArtifactList
        {
            get
            {
                return artifactList;
            }
        }
    }
}
