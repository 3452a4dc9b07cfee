using UnityEngine;

namespace ElsaFen.Cheater
{
    /// <summary>
    /// Base of the game's cheat tool.
    /// </summary>
    public class Cheater : MonoBehaviour
    {
    }
}
