/*
 * A settings asset, loaded by Objective from Resources, that maps objective types to icon prefabs
 * and icon animation curves. Only destroy-all, protect, stay-inside and hold-to-action have an
 * entry. Every other type gets null, which ShowIcon treats as no icon.
 */
using UnityEngine;

public class ObjectiveGlobalData : ScriptableObject
{
    public ObjectiveIconClass DESTROY_ALL_Icon;
    public ObjectiveIconClass PROTECT_Icon;
    public ObjectiveIconClass STAY_INSIDE_FOR_Icon;
    public ObjectiveIconClass TAKE_OVER_Icon;

    public ObjectiveIconClass DESTROY_FOR_EVENT_Icon;


   /// <summary>
   /// Hold-to-action uses the take-over entry. Each mapped entry must be assigned, because the
   /// lookup reads its icon field.
   /// </summary>
   public GameObject GetIcon ( EObjectiveType objectiveType)
    {
        switch (objectiveType)
        {
            case EObjectiveType.OBJECTIVE_TYPE_DESTROY_ALL:
                return DESTROY_ALL_Icon.icon;
            case EObjectiveType.OBJECTIVE_TYPE_PROTECT:
                return PROTECT_Icon.icon;
            case EObjectiveType.OBJECTIVE_TYPE_STAY_INSIDE_FOR:
                return STAY_INSIDE_FOR_Icon.icon;
            case EObjectiveType.OBJECTIVE_TYPE_HOLD_TO_ACTION:
                return TAKE_OVER_Icon.icon;
            default:
                return null;
        }
    }

    public AnimationCurve GetAnimation ( EObjectiveType objectiveType)
    {
        switch (objectiveType)
        {
            case EObjectiveType.OBJECTIVE_TYPE_DESTROY_ALL:
                return DESTROY_ALL_Icon.animation;
            case EObjectiveType.OBJECTIVE_TYPE_PROTECT:
                return PROTECT_Icon.animation;
            case EObjectiveType.OBJECTIVE_TYPE_STAY_INSIDE_FOR:
                return STAY_INSIDE_FOR_Icon.animation;
            case EObjectiveType.OBJECTIVE_TYPE_HOLD_TO_ACTION:
                return TAKE_OVER_Icon.animation;
            default:
                return null;
        }
    }
}

/// <summary>
/// An icon prefab with its animation curve, serializable so it can be edited inline in the asset.
/// </summary>
[System.Serializable]
public class ObjectiveIconClass
{
    public GameObject icon;
    public AnimationCurve animation;
}
