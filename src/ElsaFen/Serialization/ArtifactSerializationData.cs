using System;

namespace ElsaFen.Serialization
{
    /// <summary>
    /// Saved state of one artifact: its level and when its running research began
    /// (DateTime.MinValue while none runs).
    /// </summary>
    [Serializable]
    public class ArtifactSerializationData
    {
        public DateTime researchTimeStart = DateTime.MinValue;
        public int currentLevel;
    }
}
