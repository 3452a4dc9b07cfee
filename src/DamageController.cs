/*
 * Shows ship damage from the HP percentage that PlayerHpManager broadcasts, in three tiers: the
 * first half of smokeParticles, the rest of them, and the main smoke. Every event re-evaluates all
 * three tiers against their thresholds with a strict "less than", so a tier turns off again once
 * HP climbs back. With the defaults, 20% turns the first two tiers on and leaves the third off.
 */
using UnityEngine;

using PlanetWars.Player;

public class DamageController : MonoBehaviour
{
    [Header("First level of damage are smoke fires")]
    public ParticleSystem[] smokeParticles;

    [Header("Second level of damage is a smoke stream and fire")]
    public ParticleSystem mainSmokeParticle;

    [Header("First and level of damaeg values between 0 (0% HP) - 100, and what percent of HP should be left for updating damage status")]
    public float firstLevelOfDamage = 50;
    public float secondLevelOfDamage = 30;
    public float thirdLevelOfDamage = 15;

    void OnEnable()
    {
        PlayerHpManager.OnPlayerHpChanged += HandleOnPlayerHpChanged;
    }

    void OnDisable()
    {
        PlayerHpManager.OnPlayerHpChanged -= HandleOnPlayerHpChanged;
    }

    /// <summary>
    /// The three tiers touch separate objects, so the order of these calls does not matter.
    /// </summary>
    void HandleOnPlayerHpChanged(float percent)
    {
        FirstLevelOfDamage(percent < firstLevelOfDamage);
        SecondLevelOfDamage(percent < secondLevelOfDamage);
        ThirdLevelOfDamage(percent < thirdLevelOfDamage);
    }

    void FirstLevelOfDamage(bool activate)
    {
        int particlesToLaunch = GetParticlesToLaunch();

        for (int i = 0; i < particlesToLaunch; i++)
        {
            smokeParticles[i].gameObject.SetActive(activate);
        }
    }

    /// <summary>
    /// Handles the particles after the first level's; with 5 particles that is indices 2 through
    /// 4.
    /// </summary>
    void SecondLevelOfDamage(bool activate)
    {
        int firstToLaunch = GetParticlesToLaunch();

        for (int i = firstToLaunch; i < smokeParticles.Length; i++)
        {
            smokeParticles[i].gameObject.SetActive(activate);
        }
    }

    void ThirdLevelOfDamage(bool activate)
    {
        mainSmokeParticle.gameObject.SetActive(activate);
    }

    /// <summary>
    /// Half the array, rounded down: 5 particles give 2, and 1 particle gives 0, so then the first
    /// level shows nothing. An empty array makes both loops do nothing.
    /// </summary>
    int GetParticlesToLaunch()
    {
        return Mathf.FloorToInt(smokeParticles.Length / 2f);
    }
}
