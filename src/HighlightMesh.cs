/*
 * Pulses the colour of the child MeshRenderers' shared materials: while isRun is true, each RGB
 * channel of the starting colour is scaled by one of three curves at the elapsed time, and after
 * animTime seconds the run stops.
 */
using System;
using UnityEngine;

public class HighlightMesh : MonoBehaviour
{
	[Range(0.5f, 5.0f)]
	public float factor = 1.0f;
	public float animTime = 1.0f;

	MeshRenderer[] renderers;
	Color colorDef;
	public CircleDividedAnimation animList;
    public bool isRun;
	public float aTime;
	Color newCol;

	void Start()
    {
		renderers = GetComponentsInChildren<MeshRenderer>();
		// The base colour comes from the first renderer only, and writing sharedMaterial recolours
		// every object using that material.
		colorDef = renderers[0].sharedMaterial.color;
        newCol = colorDef;
        isRun = false;
    }

    void ResetToDef()
    {
        isRun = false;
        aTime = 0;
        newCol = colorDef;
    }

    void Update()
    {
		if (!isRun)
		{
			return;
		}

		if (!animList || animList.animation.Length != 3)
		{
			return;
		}

		aTime += Time.deltaTime;
		if(aTime >= animTime)
		{
			ResetToDef();
			return;
		}

		// A base red of 0.8 with a curve value of 0.5 at aTime gives 0.4.
		newCol.r = colorDef.r * animList.animation[0].animation.Evaluate(aTime);
		newCol.g = colorDef.g * animList.animation[1].animation.Evaluate(aTime);
		newCol.b = colorDef.b * animList.animation[2].animation.Evaluate(aTime);
		foreach (var ren in renderers)
		{
			ren.sharedMaterial.color = newCol;
		}
	}
}
