/*
 * Button for one banner element that shows the element's image and, when clicked, passes the
 * stored element to the callback given at setup.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using PlanetWars;
using PlanetWars.Data;
using ElsaFen.Localization;

public class BannerButton : MonoBehaviour
{
    [HideInInspector]
    public BannerElement bannerElement;
    public Action<BannerElement> OnButtonClick;


    public Image sprite;

    internal void Setup(BannerElement item, Action<BannerElement> OnButtonClick)
    {
        bannerElement = item;
        sprite.sprite = bannerElement.image;
        GetComponent<Button>().onClick.AddListener(() => OnButtonClick(bannerElement));
    }
}
