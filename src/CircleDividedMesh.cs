/*
 * Draws a circle split into segments by giving a mesh a material created at runtime and writing
 * per-segment shader values each frame. OnEnable and Init rebuild the material, and Start then
 * reads it back from the renderer. Update does nothing until a material exists. It resets the
 * material whenever the segment count changes, then turns range, gap and each segment's state and
 * value into angle bounds between -3.14 and 3.14.
 */
using UnityEngine;
using System.Collections.Generic;

//ADD [ExecuteInEditMode] if you want to see changes in EDITOR or you want to create new materials
//REMOVE [ExecuteInEditMode] if you don't want to see changes in EDITOR and you don't want to create new materials
[ExecuteInEditMode]
public class CircleDividedMesh : MonoBehaviour
{
    //Required variables
    public List<ListValues> listValues;

    int temp_listValues_Count;

    public CircleDividedAnimation animList;



    public Shader effectShader;

    Material mat;

    public float gap;

    [Range(0, 3.14f)]
    public float range;

    //DO NOT USE offset
    public Vector2 offset = new Vector2(0.5f, 0.5f);


    public Texture2D MainTexture;

    public Color Tint;

    public Color GlowColor;

    /// <summary>
    /// Creates a material only when a shader is set and none exists yet; otherwise it returns null.
    /// </summary>
    private Material GetMaterial
    {
        get
        {
            if (effectShader && mat == null)
            {
                //create new material
                mat = new Material(effectShader);
                mat.name = "A";
                return mat;
            }
            return null;
        }
    }

    [ContextMenu("Reset Material")]
    void ResetMaterial()
    {
        // The renderer is detached before the old material is destroyed, so it never refers to a
        // destroyed object.
        GetComponent<MeshRenderer>().sharedMaterial = null;
        DestroyImmediate(mat, true);

        if (effectShader == null)
        {
            return;
        }

        // After DestroyImmediate the Unity null check on mat is true, so a new material is built.
        if (!mat)
        {
            mat = GetMaterial;
        }

        GetComponent<MeshRenderer>().sharedMaterial = mat;
    }

    private void OnEnable()
    {
        ResetMaterial();
    }

    /// <summary>
    /// OnEnable runs before Start, so this usually reads back the material that ResetMaterial
    /// assigned.
    /// </summary>
    void Start()
    {
        mat = GetComponent<MeshRenderer>().sharedMaterial;

        if (mat == null)
        {
            return;
        }
    }

    public void Init(int segmentsCount, int SegmEnabledCount, CircleDividedAnimation segmAnim)
    {
        listValues = new List<ListValues>(segmentsCount);

        for (int i = 0; i < segmentsCount; i++)
        {
            // With segmentsCount 4 and SegmEnabledCount 2, the segments get state and value 1, 1,
            // 0, 0.
            int piece = i < SegmEnabledCount ? 1 : 0;
            listValues.Add(new ListValues(piece, piece));
        }

        animList = segmAnim;

        ResetMaterial();

    }

    void Update()
    {
        if (mat == null)
        {
            return;
        }

        // The cached count starts at 0, so the first Update that sees any segments also resets the
        // material.
        if (temp_listValues_Count != listValues.Count)
        {
            ResetMaterial();
            temp_listValues_Count = listValues.Count;
        }

        float Count = listValues.Count;
        // Each segment spans 2 * range / Count radians. With range 3.14 and 4 segments, each spans
        // 1.57, and _blankSpace becomes 3.14 - gap.
        float newRange = range * 2 / Count;

        mat.SetTexture("_MainTex", MainTexture);
        mat.SetColor("_Color", Tint);
        mat.SetColor("_Color2", GlowColor);
        mat.SetFloat("_blankSpace", -3.14f + (Count * newRange) - gap);
        mat.SetFloat("_maxDivide", Count + 1);
        mat.SetVector("_Offset", offset);

        for (int i = 0; i < listValues.Count; i++)
        {
            // Each segment gets its own numbered shader property, such as _Properties0 and
            // _Properties1.
            mat.SetVector("_Properties" + i, new Vector2(listValues[i].state, listValues[i].value));
            mat.SetVector("_Gaps" + i, new Vector2(-3.14f + ((newRange * i - gap)), -3.14f + ((gap + newRange * i))));

            // A state of 0 moves the first pair of bounds to the circle's start. For i = 2 and
            // newRange 1.57, state 1 gives (0, 1.57, 0, 1.57), while state 0 gives (-3.14, -1.57,
            // 0, 1.57).
            float temp = listValues[i].state * i;
            mat.SetVector("_Fields" + i, new Vector4(-3.14f + (temp * newRange),
                                                     -3.14f + (temp * newRange) + (newRange),
                                                     -3.14f + (i * newRange),
                                                     -3.14f + (i * newRange) + (newRange)));
        }
    }

}
