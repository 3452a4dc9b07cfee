/*
 * Shows energy as a current/max count and, while energy is below full, a minutes:seconds countdown
 * to the next whole point. While enabled, a coroutine recomputes both once per real-time second.
 * Between those ticks, EnergyController's change event updates the count; that event is subscribed
 * in Start and dropped in OnDestroy.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using PlanetWars.GameCore.Energy;
using PlanetWars.Data;

public class EnergyLabel : MonoBehaviour 
{
    [SerializeField] Text energyCount;
    [SerializeField] Text energyTmer;
    [SerializeField] GameObject timerPanel;


	void OnEnable () 
    {
		StartCoroutine(UpdateTimer());
	}

    void OnDisable () 
    {
        StopAllCoroutines();
    }


	IEnumerator UpdateTimer()
    {
        while (true)
        {
            bool full = EnergyController.IsEnergyFull();
            // The artifact multiplier shortens refill time: a multiplier of 0.2 gives a factor of
            // 0.8, so each point takes 80% of the base seconds.
            float artifactBoost = 1 - ArtifactsController.GetArtifactsStatisticMultiplier(ArtifactNames.Natori);

    		SetActiveTimer(!full);
    		if(!full)
            {
                float energy = PlayerData.Data.energy;
                // current is the fraction still missing to the next whole point and max is the
                // fraction refilled per second, so their ratio is the seconds left. Example:
                // energy 4.25 with 300 s per point and factor 1 gives current 0.75, max 1/300,
                // timerCount 225, shown as "3:45".
                float current = (1f - (energy - Mathf.Floor(energy)));
                float max = (1f / (DataCenter.coreData.Get.energy.secondsToRefillOneEnergy * artifactBoost)); //나또리아 효과
                int timerCount = (int)(current / max);
                TimeSpan span = new TimeSpan(0, 0, timerCount);
                energyTmer.text = String.Format ("{0}:{1:00}", (int)span.TotalMinutes, span.Seconds);
                HandleEnergyChange(PlayerData.Data.energy);
            }
    		
            yield return new WaitForSecondsRealtime(1);
        }
	}
	
    void Start()
    {
        EnergyController.OnEnergyValueCheanged += HandleEnergyChange;
    }

    void OnDestroy()
    {
        EnergyController.OnEnergyValueCheanged -= HandleEnergyChange;
    }

	void SetActiveTimer(bool active)
	{
		timerPanel.SetActive(active);
	}

    void HandleEnergyChange(float value)
    {
        energyCount.text = string.Format("{0}/{1}", Mathf.Floor(value), EnergyController.GetMaxEnergyLevel());
    }
}
