using UnityEngine;

namespace ElsaFen.DevBar
{
    /// <summary>
    /// Base of the game's developer bar.
    /// </summary>
    public class DevBar : MonoBehaviour
    {
        /// <summary>
        /// The bar's input mode button: the level's input listener moves to the next mode.
        /// </summary>
        public void OnInputModeChangeClicked()
        {
            InputEventListener.OnInputModeChangeDevBarClicked();
        }
    }
}
