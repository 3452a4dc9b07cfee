/*
 * Destroys its GameObject time seconds after Start, five by default.
 */
using UnityEngine;

public class DestroyAfter : MonoBehaviour {

    public float time = 5.0f;

    void Start()
    {
        Destroy( this.gameObject, time );
    }
}
