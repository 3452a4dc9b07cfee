/*
 * Drives the artifacts screen. It cycles through the artifacts with wraparound, turns on the
 * matching sub-panel, and moves the shared artifact view transform to that artifact's camera
 * holder. It also shows the localized title and a partly hidden description. How much of the
 * description can be read depends on the artifact's level: each level reveals one more word
 * position taken from encyptionOrder, and every other word becomes underscores of the same length.
 */
using UnityEngine;
using ElsaFen.UI;
using ElsaFen.Localization;
using PlanetWars;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using System.Text;
using ElsaFen.Serialization;

namespace PlanetWars.GUI
{
    public partial class ArtifactsPanel : PrimePanel
    {
        [SerializeField] public Text ArtifactsNameText;
        [SerializeField] public Text ArtifactsDescText;
        [SerializeField] public List<GameObject> ArtifactSubMenus = new List<GameObject>();    
        /// <summary>
        /// Word positions revealed level by level, in order; only values 0 to 19 can match, and the
        /// list needs at least as many entries as the highest level.
        /// </summary>
        [SerializeField] public List<int> encyptionOrder = new List<int>();

        /// <summary>
        /// Number of artifacts to cycle through; it must not exceed the number of sub-panels,
        /// camera holders or database entries.
        /// </summary>
        [SerializeField] public int artifactsIndexMax = 5;
        private bool nextArtifact = false;
        private int artifactsIndex = 0;
        /// <summary>
        /// Overwritten with the looked-up level each time a description is built.
        /// </summary>
        [SerializeField] private int level;

        protected void Start()
        {
            UpdateContent(0);
        }

        protected override void Awake()
        {
            base.Awake();
        }

        protected override void SetContent(bool active)
        {
            base.SetContent(active);
        }

        protected override void ShowContent()
        {
            base.ShowContent();
            UpdateContent();
        }

        protected override void HideContent()
        {
            base.HideContent();
        }

        public void NextArtifact()
        {
            nextArtifact = true;
            ChangeArtifact(nextArtifact);
        }

        public void PrevArtifact()
        {
            nextArtifact = false;
            ChangeArtifact(nextArtifact);
        }

        /// <summary>
        /// Wraps at both ends: with the default max of 5, next from 4 gives 0 and previous from 0
        /// gives 4.
        /// </summary>
        public void ChangeArtifact(bool nextArtifact)
        {
            if (nextArtifact)
            {
                if (artifactsIndex == artifactsIndexMax -1)
                {
                    artifactsIndex = 0;
                }
                else
                {
                    artifactsIndex++;
                }
            }
            else
            {
                if (artifactsIndex == 0)
                {
                    artifactsIndex = (artifactsIndexMax - 1);
                }
                else
                {
                    artifactsIndex--;
                }
            }
            UpdateContent(artifactsIndex);
            PanelSwitcher.ShowPanel(PanelType.ArtifactsPanel, true);
        }

        public void DeactivateSubPanels()
        {
            for (int i = 0; i < ArtifactSubMenus.Count; i++)
            {
                ArtifactSubMenus[i].SetActive(false);
            }
        }

        /// <summary>
        /// Example: at level 2 with an order starting 3, 7, words at positions 3, 7, 23 and 27 stay
        /// readable, while a five-letter word anywhere else becomes five underscores and a space.
        /// </summary>
        public string EncryptArtifactDescription(int artifactNumber)
        {
            string artifactDesc = LocalizationSystem.GetText(DataCenter.artifactDatabase.Get.ArtifactList[artifactNumber].artifactDescLocalizationKey);
            ArtifactNames artifactName = DataCenter.artifactDatabase.Get.ArtifactList[artifactNumber].artifactName;
            level = ArtifactsController.GetArtifactsLevel(artifactName);
            var letters = new StringBuilder();
            // Splitting on single spaces means a double space produces an empty word, which comes
            // out as just a space.
            string[] words = artifactDesc.Split(' ');

            for (int i = 0; i < words.Length; i++)
            {

                // Level 0 returns the fixed string before any word is written; splitting even an
                // empty description gives one word, so this case is always reached.
                switch (level)
                {
                    case 0:
                        return "odblokuj";
                }

                // Masking happens only on the last pass of j, so a word is masked once, and only
                // after none of the revealed positions matched.
                for (int j = 0; j < level; j++)
                {
                    if (i % 20 == encyptionOrder[j])
                    {
                        letters.Append(words[i] + " ");
                        break;
                    }
                    else if (j == (level - 1))
                    {
                        for (int k = 0; k < words[i].Length; k++)
                        {
                            letters.Append("_");
                        }
                        letters.Append(" ");
                    }
                }
            }         
            // The result ends with a trailing space after the last word.
            return letters.ToString();
        }

        /// <summary>
        /// The same index selects the sub-panel, the camera holder and the database entry, so all
        /// three must be in the same order.
        /// </summary>
        public void UpdateContent(int index)
        {
            DeactivateSubPanels();
            ArtifactSubMenus[index].SetActive(true);
            // Copies both position and rotation from the holder, so the shared artifact view takes
            // that artifact's framing.
            Singleton<MainMenuRefsCenter>.Instance.artifactPosition.transform.position = Singleton<MainMenuRefsCenter>.Instance.artifactsCameraHolder[index].transform.position;
            Singleton<MainMenuRefsCenter>.Instance.artifactPosition.transform.rotation = Singleton<MainMenuRefsCenter>.Instance.artifactsCameraHolder[index].transform.rotation;
            ArtifactsNameText.text = LocalizationSystem.GetText(DataCenter.artifactDatabase.Get.ArtifactList[index].artifactTitleLocalizationKey);
            ArtifactsDescText.text = EncryptArtifactDescription(index);
        }
    }
}
