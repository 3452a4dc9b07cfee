/*
 * Sets only the alpha of the assigned Image, keeping its RGB; UI_HitEffect calls it every frame of
 * a fade.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_HitEffectPointer : MonoBehaviour
{
    [SerializeField]
    private Image                       image;

    public void SetImageAlpha(float alpha)
    {
        image.color         = new Color( image.color.r, image.color.g, image.color.b, alpha );
    }
}
