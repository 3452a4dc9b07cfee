/*
 * Shows a countdown badge for each of three timed boosts (experience, gold and energy) and hides
 * the badge of any boost that is not active. While the panel is enabled, a coroutine refreshes the
 * badges from PlayerData once per real-time second. They are also refreshed at once whenever
 * ExpiringItem raises its boost-bought event. Start subscribes to that event and OnDestroy
 * unsubscribes, so the handler stays attached for the object's whole life, not only while it is
 * enabled.
 */
using System;
using System.Collections;
using System.Text;
using PlanetWars.Data;
using PlanetWars.Data.Rewards;
using UnityEngine;
using UnityEngine.UI;

public class BoostsPanel : MonoBehaviour
{
    [SerializeField] private GameObject expBoost;
    [SerializeField] private GameObject goldBoost;
    [SerializeField] private GameObject energyBoost;
    [SerializeField] private Text expBoostText;
    [SerializeField] private Text goldBoostText;
    [SerializeField] private Text energyBoostText;

    /// <summary>
    /// Created once in Start and reused for every yield. OnEnable runs before Start on the first
    /// activation, so the first pass of the coroutine yields null and waits one frame rather than
    /// one second.
    /// </summary>
    private WaitForSecondsRealtime wait;

    private void Start()
    {
        wait = new WaitForSecondsRealtime(1);
        ExpiringItem.OnBoostBought += HandleOnBoostBought;
        ControlActiveBoosts();
    }

    private void OnEnable()
    {
        StartCoroutine(UpdateTimers());
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }

    private void OnDestroy()
    {
        ExpiringItem.OnBoostBought -= HandleOnBoostBought;
    }

    private void HandleOnBoostBought()
    {
        ControlActiveBoosts();
    }

    /// <summary>
    /// Waits in real time, so the timers keep counting while Time.timeScale is zero; the loop ends
    /// only when OnDisable stops all coroutines.
    /// </summary>
    private IEnumerator UpdateTimers()
    {
        while (true)
        {
            ControlActiveBoosts();
            yield return wait;
        }
    }

    private void UpdateTimerValues()
    {

    }


    /// <summary>
    /// The three boosts are checked independently. Each badge gets its text before it is activated,
    /// so it never appears with stale text from an earlier boost.
    /// </summary>
    private void ControlActiveBoosts()
    {
        if (PlayerData.HasActiveBoostOfType("experienceboost"))
        {
            expBoostText.text = FormatRemainingTime("experienceboost");
            expBoost.SetActive(true);
        }
        else
        {
            expBoost.SetActive(false);
        }

        if (PlayerData.HasActiveBoostOfType("goldboost"))
        {
            goldBoostText.text = FormatRemainingTime("goldboost");
            goldBoost.SetActive(true);
        }
        else
        {
            goldBoost.SetActive(false);
        }

        if (PlayerData.HasActiveBoostOfType("energyboost"))
        {
            energyBoostText.text = FormatRemainingTime("energyboost");
            energyBoost.SetActive(true);
        }
        else
        {
            energyBoost.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the largest unit as a truncated total and the next unit as a component. For example, 1
    /// day 3 h 20 m gives "1d 3h", 45 m 10 s gives "45m 10s", and anything under one second, zero
    /// or negative gives "0s".
    /// </summary>
    private string FormatRemainingTime(string boostName)
    {
        TimeSpan remainng = PlayerData.GetRemainingBoostTime(boostName);
        if (remainng.TotalDays >= 1)
        {
            return new StringBuilder().Append((int) remainng.TotalDays).Append("d").Append(" ").Append(remainng.Hours).Append("h").ToString();
        }
        else if (remainng.TotalHours >= 1)
        {
            return new StringBuilder().Append((int) remainng.TotalHours).Append("h").Append(" ").Append(remainng.Minutes).Append("m").ToString();
        }
        else if (remainng.TotalMinutes >= 1)
        {
            return new StringBuilder().Append((int) remainng.TotalMinutes).Append("m").Append(" ").Append(remainng.Seconds).Append("s").ToString();
        }
        else if (remainng.TotalSeconds >= 1)
        {
            return new StringBuilder().Append((int) remainng.TotalSeconds).Append("s").ToString();
        }
        return "0s";
    }
}
