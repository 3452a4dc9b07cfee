using System.Collections.Generic;
using ElsaFen.Serialization;
using PlanetWars.Data;
using UnityEngine;

/// <summary>
/// The player's banner in the main menu: a shape, a pattern and a colour from the banners
/// database. The saved look is kept as list indices in PlayerData (bannerShape, bannerPattern,
/// bannerColor); a preview of a locked element is shown but not saved.
/// </summary>
public class Banner : MonoBehaviour
{
    [SerializeField]
    private Renderer bannerRenderer;

    private BannerShape shape;
    private BannerPattern pattern;
    private BannerColor color;

    private void Start()
    {
        SetDefaultBannerAppearance();
    }

    /// <summary>
    /// Shows the saved look again, dropping any preview.
    /// </summary>
    public void SetDefaultBannerAppearance()
    {
        BannersDatabase database = DataCenter.bannersDatabase.Get;
        shape = GetSaved(database.BannersShapes, PlayerData.Data.bannerShape);
        pattern = GetSaved(database.BannersPatterns, PlayerData.Data.bannerPattern);
        color = GetSaved(database.BannersColors, PlayerData.Data.bannerColor);
        Apply();
    }

    /// <summary>
    /// Shows the element in place of the one of its kind; an available element is also saved.
    /// </summary>
    public void UpdateBannerElement(BannerElement element, bool available)
    {
        BannersDatabase database = DataCenter.bannersDatabase.Get;

        if (element is BannerShape)
        {
            shape = (BannerShape) element;
            if (available)
            {
                PlayerData.Data.bannerShape = database.BannersShapes.IndexOf(shape);
            }
        }
        else if (element is BannerPattern)
        {
            pattern = (BannerPattern) element;
            if (available)
            {
                PlayerData.Data.bannerPattern = database.BannersPatterns.IndexOf(pattern);
            }
        }
        else if (element is BannerColor)
        {
            color = (BannerColor) element;
            if (available)
            {
                PlayerData.Data.bannerColor = database.BannersColors.IndexOf(color);
            }
        }

        if (available)
        {
            SerializationSystem.SaveData();
        }
        Apply();
    }

    private T GetSaved<T>(List<T> elements, int index) where T : BannerElement
    {
        if (elements == null || elements.Count == 0)
        {
            return null;
        }
        return elements[Mathf.Clamp(index, 0, elements.Count - 1)];
    }

    private void Apply()
    {
        if (bannerRenderer == null)
        {
            return;
        }

        Material material = bannerRenderer.material;
        if (shape != null)
        {
            material.SetTexture("_MainTex", shape.texture1);
        }
        if (pattern != null)
        {
            material.SetTexture("_PatternTex", pattern.texture);
        }
        if (color != null)
        {
            material.SetColor("_Color", color.color);
            material.SetColor("_Color2", color.color2);
            material.SetColor("_Color3", color.color3);
        }
    }
}
