/*
 * Contract for pooled objects; InitObjectPooler returns an IEnumerator, so Unity can run it as a
 * coroutine.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityStandardAssets.ImageEffects;

namespace PlanetWars.ObjectPoolSystem
{
    public interface IObjectPoolElement
    {
        System.Collections.IEnumerator InitObjectPooler();
    }
}
