using PlanetWars.Sounds;
using UnityEngine;

/// <summary>
/// Plays the sounds of DataCenter.soundsDatabase: 2D ones on a persistent object, 3D ones on an
/// object at their position. Nothing plays while the player has muted the sound.
/// </summary>
public static class SoundSystem
{
    private static GameObject soundObject;
    private static AudioSource oneShotSource;
    private static AudioSource soundSource;

    /// <summary>
    /// Overlaps whatever is playing.
    /// </summary>
    public static void Play2DOneShot(SoundId id)
    {
        SFX2D sound = GetSound2D(id);
        if (sound == null)
        {
            return;
        }

        AudioSource source = GetSource(ref oneShotSource);
        source.clip = sound.audioClip;
        source.volume = sound.volume;
        source.PlayOneShot(sound.audioClip);
    }

    /// <summary>
    /// Replaces the sound this method played before.
    /// </summary>
    public static void Play2DSound(SoundId id)
    {
        SFX2D sound = GetSound2D(id);
        if (sound == null)
        {
            return;
        }

        AudioSource source = GetSource(ref soundSource);
        source.Stop();
        source.clip = sound.audioClip;
        source.volume = sound.volume;
        source.Play();
    }

    /// <summary>
    /// Volume falls with the distance from the listener (SFX3D.GetVolume).
    /// </summary>
    public static void Play3DSound(Sound3DId id, Vector3 position)
    {
        if (IsMuted || DataCenter.soundsDatabase.Get == null)
        {
            return;
        }

        SFX3D sound = DataCenter.soundsDatabase.Get.GetSound3D(id);
        AudioClip clip = sound == null ? null : sound.GetSound();
        if (clip == null)
        {
            return;
        }

        GameObject soundObject3D = new GameObject("Sound3D " + id);
        soundObject3D.transform.position = position;
        AudioSource source = soundObject3D.AddComponent<AudioSource>();
        source.clip = clip;
        source.volume = sound.GetVolume(Vector3.Distance(GetListenerPosition(position), position));
        source.spatialBlend = 1f;
        source.Play();
        Object.Destroy(soundObject3D, clip.length > 0f ? clip.length : 1f);
    }

    private static bool IsMuted
    {
        get { return PlayerData.Data.soundMuted == 1; }
    }

    private static SFX2D GetSound2D(SoundId id)
    {
        if (IsMuted || DataCenter.soundsDatabase.Get == null)
        {
            return null;
        }

        SFX2D sound = DataCenter.soundsDatabase.Get.GetSound2D(id);
        return sound == null || sound.audioClip == null ? null : sound;
    }

    private static AudioSource GetSource(ref AudioSource source)
    {
        if (soundObject == null)
        {
            soundObject = new GameObject("SoundSystem");
            Object.DontDestroyOnLoad(soundObject);
            oneShotSource = null;
            soundSource = null;
        }
        if (source == null)
        {
            source = soundObject.AddComponent<AudioSource>();
            source.spatialBlend = 0f;
        }
        return source;
    }

    /// <summary>
    /// The AudioListener, else the main camera; with neither the sound is heard at full volume.
    /// </summary>
    private static Vector3 GetListenerPosition(Vector3 fallback)
    {
        AudioListener listener = Object.FindObjectOfType<AudioListener>();
        if (listener != null)
        {
            return listener.transform.position;
        }
        Camera camera = Camera.main;
        return camera != null ? camera.transform.position : fallback;
    }
}
