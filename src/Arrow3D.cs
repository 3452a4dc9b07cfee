using UnityEngine;

/// <summary>
/// The 3D arrow that ObjectiveManager puts in front of the camera to lead to the objectives.
/// </summary>
public class Arrow3D : MonoBehaviour
{
}
