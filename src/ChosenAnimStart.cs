/*
 * Plays an animation clip, chosen by the caller, on this object's Animation component.
 */
using UnityEngine;

public class ChosenAnimStart : MonoBehaviour {

    private Animation myAnim;

	void OnEnable ()
    {
        if (!myAnim) myAnim = GetComponent<Animation>();
	}
	
    public void StartChosenAnim(AnimationClip choseAnim)
    {
        // Plays the state whose name matches the clip.
        myAnim.Play(choseAnim.name);
    }
}
