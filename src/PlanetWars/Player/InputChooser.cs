/*
 * ScriptableObject holding an input-mode change callback whose empty default lets it be invoked
 * without subscribers.
 */
using PlanetWars;
using System;
using UnityEngine;
using Zenject;

namespace PlanetWars.Player
{
    [Serializable]
    public class InputChooser : ScriptableObject
    {
        public Action OnInputModeChanged = () => { };
    }
}
