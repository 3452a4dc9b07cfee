using UnityEngine;

namespace ElsaFen.DevBar
{
    /// <summary>
    /// Base of the game's developer bar.
    /// </summary>
    public class DevBar : MonoBehaviour
    {
    }
}
