using System;

namespace PlanetWars.Data
{
    /// <summary>
    /// One artifact: its name and the localization keys of its title and description.
    /// </summary>
    [Serializable]
    public class ArtifactCore
    {
        public ArtifactNames artifactName;
        public string artifactTitleLocalizationKey;
        public string artifactDescLocalizationKey;
    }
}
