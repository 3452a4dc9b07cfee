/*
 * Object categories a destroy side objective can target: building, turret, fighter or tank, valued
 * 0 to 3.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

namespace PlanetWars.ObjectiveSystem.SideObjectives
{
    public enum EDestroyObjectType
    {
        DESTROY_OBJECT_TYPE_BUILDING,
        DESTROY_OBJECT_TYPE_TURRET,
        DESTROY_OBJECT_TYPE_FIGHTER,
        DESTROY_OBJECT_TYPE_TANK,
    }

}
