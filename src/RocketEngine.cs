/*
 * Drives a rocket's engine effects from speed and speedMax: a pooled trail plume that follows the
 * rocket, a particle system and sound scaled by speed / speedMax, and a lens flare dimmed with
 * distance from the main camera. The plume is taken from the pool on enable and released on
 * disable.
 */
using UnityEngine;
using PlanetWars.ObjectPoolSystem;

public class RocketEngine : MonoBehaviour
{
    [HideInInspector]
    public float startSize = 1;
    public float brightness;
    public GameObject plume;

    [HideInInspector]
    public float speed;
    [HideInInspector]
    public float speedMax;

    [HideInInspector]
    public ParticleSystem particleSysEngine;

    public AudioSource audioEngine;

    public LensFlare lensFlare;

    float startSpeed;
    GameObject tempPlume;
    TrailRenderer trailRenderer;

    void OnEnable()
    {
        tempPlume = ObjectPooler.PoolObject(plume, transform.position, transform.rotation);
        trailRenderer = tempPlume.GetComponent<TrailRenderer>();
        // Removes trail points left over from the plume's earlier use.
        trailRenderer.Clear();
        // The widths use startSize as it is before the lines below read it from the particle
        // system, so the first enable uses the field's initial value.
        trailRenderer.startWidth = 1 * startSize;
        trailRenderer.endWidth = 1 * startSize;
        tempPlume.SetActive(true);

        particleSysEngine = GetComponent<ParticleSystem>();
        startSpeed = particleSysEngine.main.startSpeed.constant;
        startSize = particleSysEngine.main.startSize.constant;
    }

    void Update()
    {
        Vector3 distance = Camera.main.transform.position - transform.position;
        float distanceMagnitude = distance.magnitude;

        if(lensFlare != null) 
        {
            // Brightness falls with the square root of camera distance and scales with the speed
            // fraction: brightness 2 at 100 units and half speed gives 2 * 0.1 * 0.5 = 0.1.
            lensFlare.brightness = brightness * (1 / Mathf.Pow(distanceMagnitude, 0.5f)) * (speed / speedMax);
        }
        
        if(tempPlume != null) 
        {
            tempPlume.transform.position = transform.position; 
        }

        if(particleSysEngine != null && particleSysEngine.isPlaying) 
        {
            // Speed at or below zero stops the particles and sound; any positive speed starts them
            // again in the else branch.
            if(speed <= 0) 
            {
                particleSysEngine.Stop();
                if(audioEngine != null)
                {
                    audioEngine.Stop();
                }
            }

            ParticleSystem.MainModule main = particleSysEngine.main;
            main.startSpeed = startSpeed * (speed / speedMax);
            // Particle size runs from half of startSize at zero speed to the full size at
            // speedMax: startSize 2 at half speed gives 1.5.
            main.startSize = (startSize * 0.5f) + ((startSize * (speed / speedMax)) * 0.5f);

            if(audioEngine != null) 
            {
                audioEngine.pitch = (speed / speedMax);
                audioEngine.volume = (speed / speedMax);
            }
        }
        else 
        {
            if(speed > 0) 
            {
                if(particleSysEngine != null) 
                {
                    particleSysEngine.Play();
                }
                if(audioEngine != null)
                {
                    audioEngine.Play();
                }
            }
        }
    }

    void OnDisable()
    {
        if(tempPlume != null) 
        {
            tempPlume.SetActive(false);
            tempPlume = null;
        }
    }
}
