using System;
using ElsaFen.Serialization;

/// <summary>
/// Artifact levels and research, over the saved artifactsData. Each level adds 1 % to the
/// artifact's statistic; costs and research time grow with the level being researched.
/// </summary>
public static class ArtifactsController
{
    private const float MultiplierPerLevel = 0.01f;
    private const int ScrapCostPerLevel = 1000;
    private const int EridiumCostPerLevel = 10;
    private const int ResearchMinutesPerLevel = 10;

    /// <summary>
    /// 0 for an artifact not yet researched.
    /// </summary>
    public static int GetArtifactsLevel(ArtifactNames artifactName)
    {
        ArtifactSerializationData data;
        return SerializationSystem.Data.artifactsData.TryGetValue(artifactName, out data) ? data.currentLevel : 0;
    }

    /// <summary>
    /// The bonus as a fraction, e.g. 0.03 at level 3; callers scale by 1 + it or 1 - it.
    /// </summary>
    public static float GetArtifactsStatisticMultiplier(ArtifactNames artifactName)
    {
        return GetArtifactsLevel(artifactName) * MultiplierPerLevel;
    }

    /// <summary>
    /// Scrap (paid in gold) for researching the next level.
    /// </summary>
    public static int CalculateScrapCost(ArtifactNames artifactName)
    {
        return (GetArtifactsLevel(artifactName) + 1) * ScrapCostPerLevel;
    }

    public static int CalculateEridiumCost(ArtifactNames artifactName)
    {
        return (GetArtifactsLevel(artifactName) + 1) * EridiumCostPerLevel;
    }

    /// <summary>
    /// Minutes that the research of the next level takes.
    /// </summary>
    public static int CalculateResearchTime(ArtifactNames artifactName)
    {
        return (GetArtifactsLevel(artifactName) + 1) * ResearchMinutesPerLevel;
    }

    /// <summary>
    /// Time since the running research began; zero when none runs.
    /// </summary>
    public static TimeSpan CurrentResearchTime(ArtifactNames artifactName)
    {
        ArtifactSerializationData data;
        if (!SerializationSystem.Data.artifactsData.TryGetValue(artifactName, out data) || data.researchTimeStart == DateTime.MinValue)
        {
            return TimeSpan.Zero;
        }
        return DateTime.UtcNow - data.researchTimeStart;
    }
}
