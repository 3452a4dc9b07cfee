/*
 * Base for a fighter's timed manoeuvre. StartOption records the start time, UpdateOption ends the
 * option once maxDurationTime seconds have passed, and FinishOption reports through
 * OnFinishOption. Subclasses call these base methods, and fighter and OnFinishOption must be set
 * before use.
 */
using System;
using UnityEngine;

namespace PlanetWars.Enemies.AI {
    [Serializable]
    public abstract class Option {
        public Action<Option> OnFinishOption;
        public float chance;
        public float maxDurationTime = 5;

        private float startTime;

        [NonSerialized]
        public Fighter fighter;

        public virtual void StartOption() {
            startTime = Time.time;
        }

        public virtual void UpdateOption() {
            if(Time.time > startTime + maxDurationTime)
                FinishOption();
        }

        public virtual void FinishOption() {
            OnFinishOption(this);
        }
    }
}
