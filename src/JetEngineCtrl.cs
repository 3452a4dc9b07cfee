/*
 * Scales the start size of every child particle system by an engine power fraction. Start records
 * each system's startSizeMultiplier as its default. SetPower sets it to default × power, but never
 * below MinPower × default. With default 2, power 0.3 gives 0.6, and power 0 with MinPower 0.01
 * gives 0.02.
 */
using UnityEngine;

public class JetEngineCtrl : MonoBehaviour
{
    ParticleSystem[] JetParticles;
    float[] DefaultPowers;

    [Tooltip("Minimalna wartość mocy silnika wyrażona w procentach od głównej mocy.")]
    [Range(0f,10f)]
    public float MinPower = 0.01f;

    void Start()
    {
        JetParticles = GetComponentsInChildren<ParticleSystem>();

        if ( JetParticles != null && JetParticles.Length > 0 )
        {
            DefaultPowers = new float[ JetParticles.Length ];
            for ( int i=0;i<JetParticles.Length; i++ )
            {
                DefaultPowers[ i ] = JetParticles[ i ].main.startSizeMultiplier;
            }
        }
    }

    public void SetPower( float percentagePower /* 0f - 1f. 1f - 100% */ )
    {
        // Before Start has run, or with no child systems, this does nothing.
        if ( JetParticles != null && JetParticles.Length > 0 )
        {
            for ( int i = 0; i < JetParticles.Length; i++ )
            {
                ParticleSystem.MainModule mm = JetParticles[ i ].main;
                mm.startSizeMultiplier = Mathf.Max( MinPower * DefaultPowers[i] , DefaultPowers[ i ] * percentagePower );
            }
        }
    }
}
