using UnityEngine;

/// <summary>
/// Gives each Sound its own AudioSource and plays or stops sounds by name.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public Sound[] sounds;

    void Awake()
    {
        foreach (Sound s in sounds)
        {
            s.source = gameObject.AddComponent<AudioSource>();
            s.source.clip = s.clip;
            s.source.volume = s.volume;
            s.source.pitch = s.pitch;
            s.source.loop = s.loop;
        }
    }

    public void Play(string name)
    {
        Sound s = Find(name);
        if (s != null) s.source.Play();
    }

    public void Stop(string name)
    {
        Sound s = Find(name);
        if (s != null) s.source.Stop();
    }

    private Sound Find(string name)
    {
        // The first sound of that name is used. An unknown name only logs a warning, and Play or
        // Stop then does nothing.
        Sound s = System.Array.Find(sounds, sound => sound.name == name);
        if (s == null) Debug.LogWarning("Sound " + name + " not found");
        return s;
    }
}
