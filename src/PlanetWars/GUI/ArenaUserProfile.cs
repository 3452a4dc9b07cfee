/*
 * Fills the three labels of one leaderboard row with a user name, a score and a rank, all written
 * with ToString, so a score of 1500 shows as 1500.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PlanetWars.GUI
{
    /// <summary>
    /// One row of the arena leaderboard.
    /// </summary>
    public class ArenaUserProfile : MonoBehaviour
    {
        [SerializeField]
        private Text userNameLabel;
        [SerializeField]
        private Text valueLabel;
        [SerializeField]
        private Text rankLabel;

        public void Setup(string userName, long value, int rank)
        {
            userNameLabel.text = userName;
            valueLabel.text = value.ToString();
            rankLabel.text = rank.ToString();
        }
    }
}
