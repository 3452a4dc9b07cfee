using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;

[ExecuteInEditMode]
//ADD [ExecuteInEditMode] if you want to see changes in EDITOR or you want to create new materials
//REMOVE [ExecuteInEditMode] if you don't want to see changes in EDITOR and you don't want to create new materials
public class CircleDivided : MonoBehaviour
{
    //Required variables
    public List<ListValues> listValues;

    /// <summary>
    /// Last known segment count, used to rebuild the material and arrays when the list size
    /// changes.
    /// </summary>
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

    void Start()
    {
        mat = GetComponent<Image>().material;

        // Without a material of its own the Image reads the shared default UI material, which is
        // not this component's to change or destroy.
        if (mat == null || mat == GetComponent<Image>().defaultMaterial )
        {
            mat = null;
            return;
        }
    }


    private Material GetMaterial
    {
        get
        {
            if ( effectShader && mat == null )
            {
                //create new material
                mat = new Material(effectShader);
                return mat;
            }
            return null;
        }
    }

    /// <summary>
    /// Replaces the Image material with a fresh one from effectShader and resizes the per-segment
    /// arrays to the list count.
    /// </summary>
    [ContextMenu("Reset Material")]
    void ResetMaterial()
    {
        GetComponent<Image>().material = null;
        // Destroys the previous material, so mat is null and GetMaterial builds a new one.
        DestroyImmediate(mat, true);

        // Without a shader the Image stays without a material and the arrays are not resized.
        if ( effectShader == null )
        {
            return;
        }

        if ( !mat )
        {
            mat = GetMaterial;
        }

        GetComponent<Image>().material = mat;


        // Arrays must match listValues.Count, because Update writes one entry per segment.
        propertiesArray = new Vector4[listValues.Count];
        gapsArray = new Vector4[listValues.Count];
        fieldsArray = new Vector4[listValues.Count];

    }

    private void OnEnable()
    {
         ResetMaterial();
    }

    /// <summary>
    /// Builds segmentsCount segments; the first SegmEnabledCount are visible and full, the rest
    /// hidden and empty.
    /// </summary>
    public void Init(int segmentsCount, int SegmEnabledCount, CircleDividedAnimation segmAnim)
    {
        listValues = new List<ListValues>(segmentsCount);

        for (int i = 0; i < segmentsCount; i++)
        {
            int piece = i < SegmEnabledCount ? 1 : 0;
            listValues.Add(new ListValues(piece, piece));
        }

        animList = segmAnim;

        ResetMaterial();

    }

    private Vector4[] propertiesArray, gapsArray, fieldsArray;


    void Update()
    {
        if ( mat == null )
        {
            return;
        }

        // A list edited in the inspector or by Init changes size; rebuilding keeps the arrays in
        // step with the loop below.
        if ( temp_listValues_Count != listValues.Count )
        {
            ResetMaterial();
            temp_listValues_Count = listValues.Count;
        }

        float Count = listValues.Count;
        // Angle per segment. Example: range 3.14 with 4 segments gives 1.57 radians each.
        float newRange = range * 2 / Count;

        mat.SetTexture("_MainTex", MainTexture);
        mat.SetColor("_Color", Tint);
        mat.SetColor("_Color2", GlowColor);
        // All angles are offset from -3.14 so they fall in the -PI..PI range of the shader.
        mat.SetFloat("_blankSpace", -3.14f + ( Count * newRange ) - gap);
        mat.SetFloat("_maxDivide", Count + 1);
        mat.SetVector("_Offset", offset);

        for (int i = 0; i < listValues.Count; i++)
        {
            propertiesArray[i] = new Vector2(listValues[i].state, listValues[i].value);
            // Gap edges sit at each segment start, gap radians either side.
            gapsArray[i] = new Vector2(-3.14f + ((newRange * i - gap)), -3.14f + (( gap + newRange * i)));

            // A hidden segment (state 0) collapses its first field pair onto the angle at zero.
            float temp = listValues[i].state * i;
            fieldsArray[i] = new Vector4(-3.14f + (  temp * newRange),
                                                    -3.14f + (  temp * newRange) + ( newRange),
                                                    -3.14f + (i * newRange),
                                                     -3.14f + (i * newRange) + (newRange));
        }

        mat.SetVectorArray("_Properties", propertiesArray);
        mat.SetVectorArray("_Gaps", gapsArray);
        mat.SetVectorArray("_Fields", fieldsArray);
    }

    //Used to debug animation
    public void PlayAnimation(int block, int animNumber, int startState, int endState)
    {
        StartCoroutine(ExecuteAnim(block, animNumber, startState, endState));
    }

    //Used to debug animation
    IEnumerator ExecuteAnim(int block, int animNumber, int startState, int endState)
    {
        float time = 0;
        // Runs until the last key of the chosen curve, so the curve needs at least one key.
        float endTime = animList.animation[animNumber].animation.keys[animList.animation[animNumber].animation.keys.Length - 1].time;
        listValues[block].state = startState;
        while (time < endTime)
        {

            // Stops if the list shrank while the coroutine was running.
            if (block >= listValues.Count)
                break;

            time += Time.deltaTime;
            listValues[block].value = animList.animation[animNumber].animation.Evaluate(time);
            // Waiting one frame-length still advances time by deltaTime, not by the real wait.
            yield return new WaitForSeconds(Time.deltaTime);
        }

        if (block < listValues.Count)
            listValues[block].state = endState;
    }

    //Used to debug animation
    void UpdateList()
    {
        if (animList != null)
        {
            PlayAnimation(Random.Range(0, listValues.Count), 0, 1, 1);
        }
    }

}

//Used to make a list of values, where we can alter each 'block' - state (0 - invisible, 1 - visible) and value (how much to display - [0, 1])
[System.Serializable]
public class ListValues
{
    public int state;
    public float value;

    /// <summary>
    /// state: 0 hidden, 1 visible; value: fill amount in [0, 1].
    /// </summary>
    public ListValues(int Block = 0, float Value = 0)
    {
        state = Block;
        value = Value;
    }

}
