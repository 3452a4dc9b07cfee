/*
 * Image effect for the camera it sits on, active in the editor as well. OnRenderImage blits each
 * frame through a material built from blurShader and passes the shader an angle window around the
 * last hit. Hit stores the hit, turns its horizontal direction into screenPosition, and forwards
 * the direction to UI_HitEffect. The material is created lazily, flagged DontSave, the first time
 * a shader is present.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
[AddComponentMenu("Jalrinix/HitEffectController")]
public class HitEffectController : MonoBehaviour
{
    public Color color;
    public Shader blurShader;
    private Material blurMaterial;

    public Vector2 offsetA;

    public float spread = 3.0f;
    public float range = 1.16f;
    public float rangeMultiplier = 1.0f;

    public Vector4 hitPosition;
    public Vector2 screenPosition;

    public Vector3 hitPos;
    public Vector3 hitDir;

    void Start()
    {
    }

    public void Hit(Vector3 hitPos, Vector3 hitDir)
    {
        this.hitPos = hitPos;
        this.hitDir = hitDir;
        Vector2 normalizedDir = GetNormalizedDir();
        // Assigning a Vector4 to the Vector2 field keeps only x and y.
        screenPosition = new Vector4(normalizedDir.x, normalizedDir.y, 1, 0);
        hitPosition.z = 1;
        UI_HitEffect.OnPlayerHit(hitDir);
    }

    void OnEnable()
    {
        if (!blurMaterial)
            blurMaterial = GetMaterial;

        if (!blurShader)
            return;

        blurMaterial.SetColor("_Color", color);

        // The inspector value is in hundredths: the default 3 becomes an offset of 0.03.
        float spread = this.spread / 100;
        blurMaterial.SetVector("offset", new Vector4(spread, spread, 0f, 0f));
        blurMaterial.SetVector("_OffsetA", new Vector4(offsetA.x, offsetA.y, 0f, 0f));
    }

    void OnRenderImage(RenderTexture src, RenderTexture dest)
    {
        if (!blurMaterial)
            blurMaterial = GetMaterial;

        if (!blurShader)
            return;

        Graphics.Blit(src, dest, blurMaterial);

        // The arguments are x then y, so the angle is measured from the +y axis. For example,
        // (0.5, 1) gives 0, and with range 1.16 the window is -1.16..1.16 radians.
        float angle = Mathf.Atan2(screenPosition.x - 0.5f, screenPosition.y - 0.5f);
        hitPosition.x = angle - range;
        hitPosition.y = angle + range;
        // These values are set after the Blit, so the shader sees them on the next frame's blit.
        blurMaterial.SetVector("_HitPosition", hitPosition);
        blurMaterial.SetFloat("_RangeMultiplier", rangeMultiplier);
    }

    /// <summary>
    /// Flattens hitDir onto the XZ plane, normalizes it, and rotates it by the ship model root; a
    /// purely vertical or missing ship gives zero.
    /// </summary>
    Vector2 GetNormalizedDir()
    {
        if (!RefsCenter.PlayerShip)
        {
            return Vector2.zero;
        }

        Vector3 dirToFlip = new Vector3(hitDir.x, 0f, hitDir.z);
        Vector3 retDir = dirToFlip.normalized;
        retDir = RefsCenter.PlayerShip.shipModelRoot.rotation * retDir;
        return new Vector2(retDir.x, retDir.z);
    }

    /// <summary>
    /// Builds a material only when a shader is set and none exists yet; in every other case it
    /// returns null, and callers assign it only while blurMaterial is empty.
    /// </summary>
    Material GetMaterial
    {
        get
        {
            if (blurShader && blurMaterial == null)
            {
                blurMaterial = new Material(blurShader);
                blurMaterial.hideFlags = HideFlags.DontSave;
                return this.blurMaterial;
            }
            return null;
        }
    }

    /// <summary>
    /// Compares two arrays element by element with exact float equality; a difference in length
    /// counts as changed.
    /// </summary>
    bool hasChanged(Vector4[] _in, Vector4[] _out)
    {
        if (_in.Length != _out.Length)
            return true;

        for (int i = 0; i < _in.Length; i++)
        {
            if (_in[i].x != _out[i].x)
                return true;

            if (_in[i].y != _out[i].y)
                return true;

            if (_in[i].z != _out[i].z)
                return true;

            if (_in[i].w != _out[i].w)
                return true;
        }

        return false;
    }
}
