/*
 * Fills one artifact's summary card with its localized title and a one-line per-level bonus text
 * each time the card is enabled, and opens a detail popup from its button. The artifact is picked
 * in the Inspector through the enum field, and each enum case is tied to a fixed position in the
 * artifact database list.
 */
using ElsaFen.Localization;
using PlanetWars;
using UnityEngine;
using UnityEngine.UI;



public class ArtifactSubPanel : MonoBehaviour
{

    #region Variables

    [SerializeField]
    public Text ability;
    [SerializeField]
    public Text level;
    [SerializeField]
    public ArtifactNames _artifactNames;
    [SerializeField]
    public GameObject detailedInfoPopup;

    #endregion


    #region Unity related methods


    /// <summary>
    /// Texts are rebuilt on every enable, so a language change made while the card was hidden shows
    /// up the next time it appears.
    /// </summary>
    public void OnEnable()
    {
        UpdateTexts();
    }

    #endregion


    #region General & misc methods


    private void UpdateTexts()
    {
        // Each case reads the title key from a hard-coded list index (Natori 0, Ea 1, Gawirond 2,
        // Omikron 3, Sharaf 4), so the database order must match these cases.
        switch (_artifactNames)
        {
            case ArtifactNames.Natori:
                ability.text = LocalizationSystem.GetText(DataCenter.artifactDatabase.Get.ArtifactList[0].artifactTitleLocalizationKey);
                level.text = GetInfoText(_artifactNames);
                break;
            case ArtifactNames.Ea:
                ability.text = LocalizationSystem.GetText(DataCenter.artifactDatabase.Get.ArtifactList[1].artifactTitleLocalizationKey);
                level.text = GetInfoText(_artifactNames);
                break;
            case ArtifactNames.Gawirond:
                ability.text = LocalizationSystem.GetText(DataCenter.artifactDatabase.Get.ArtifactList[2].artifactTitleLocalizationKey);
                level.text = GetInfoText(_artifactNames);
                break;
            case ArtifactNames.Omikron:
                ability.text = LocalizationSystem.GetText(DataCenter.artifactDatabase.Get.ArtifactList[3].artifactTitleLocalizationKey);
                level.text = GetInfoText(_artifactNames);
                break;
            case ArtifactNames.Sharaf:
                ability.text = LocalizationSystem.GetText(DataCenter.artifactDatabase.Get.ArtifactList[4].artifactTitleLocalizationKey);
                level.text = GetInfoText(_artifactNames);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Builds the line from the localized ability word and stat label; for Ea it gives the ability
    /// text, ": +1% ", the health label and " per Level", and the "+1%" and "per Level" parts are
    /// not localized.
    /// </summary>
    private string GetInfoText(ArtifactNames _artifactName)
    {
        string statLabel = string.Empty;

        switch (_artifactNames)
        {
            case ArtifactNames.Natori:
                statLabel = LocalizationSystem.GetText("RESEARCH_TIME");
                break;
            case ArtifactNames.Ea:
                statLabel = LocalizationSystem.GetText("HEALTH_LABEL");
                break;
            case ArtifactNames.Gawirond:
                statLabel = LocalizationSystem.GetText("SHIELD_LABEL");
                break;
            case ArtifactNames.Omikron:
                statLabel = LocalizationSystem.GetText("CATEGORY_GOLD");
                break;
            case ArtifactNames.Sharaf:
                statLabel = LocalizationSystem.GetText("DAMAGE");
                break;
            // An unhandled value leaves the label empty, so the line still shows the +1% and per
            // Level parts around a blank.
            default:
                break;
        }
        return LocalizationSystem.GetText("ABILITY") + ": +1% " + statLabel + " per Level"; 
    }

    #endregion

    /// <summary>
    /// Only activates the assigned popup object; any setup is done by that object's own enable
    /// handlers.
    /// </summary>
    public void ResearchButtonClick()
    {
        detailedInfoPopup.SetActive(true);
    }
}
