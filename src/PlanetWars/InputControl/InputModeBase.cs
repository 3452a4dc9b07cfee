/*
 * Static events shared by every input mode: the modes raise them and InputController listens.
 */
using System;
using UnityEngine;

namespace PlanetWars.InputControl
{
    public abstract class InputModeBase : MonoBehaviour
    {
        /// <summary>
        /// Each starts with an empty delegate, so raising one with no listener does nothing instead
        /// of throwing.
        /// </summary>
        public static Action<float> OnRotateChangeX = (a) => { };
        public static Action<float> OnRotateChangeY = (a) => { };
        public static Action<float> OnPositionChangeX = (a) => { };
        public static Action<float> OnPositionChangeY = (a) => { };
        public static Action OnFireMain = () => { };
        public static Action OnStopFireMain = () => { };
        public static Action OnFireSecondary = () => { };
        public static Action OnStopFireSecondary = () => { };
        public static Action OnMainWeaponChange = () => { };
        public static Action OnSecondaryWeaponChange = () => { };
    }
}
