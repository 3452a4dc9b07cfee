/*
 * Drives a shader's _blankSpace value from range every frame, in the editor as well as in play
 * mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CircleBar : MonoBehaviour
{
    private Material mat;
    [Range(0, 3.14f)]
    public float range;

	void Start ()
    {
        mat = GetComponent<MeshRenderer>().sharedMaterial;

        if ( mat == null )
        {
            Debug.LogWarning("No material found!");
        }
	}

	void Update ()
    {
        if ( mat == null )
        {
            return;
        }

        // Maps range 0 to -3.14 and range 3.14 to 3.14. The material is shared, so every renderer
        // using it changes.
        mat.SetFloat("_blankSpace", -3.14f + range * 2f);
	}


}
