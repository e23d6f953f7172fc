// Stand-in for the game engine's API (the engine is not rebuilt): renderers, particles and sound.
// Nothing is drawn; art and clips are blank placeholders, and the speaker prints what it plays.
using System;

namespace UnityEngine
{
    public class MeshRenderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("[sound] " + clip.name);
        }

        public void Stop()
        {
            isPlaying = false;
            Console.WriteLine("[sound stops] " + clip.name);
        }
    }
}
