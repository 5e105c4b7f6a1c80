// A plain stand-in for the Unity engine: sound, effects, animation, trails and sprites, written to the console.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    // The speaker: each sound is a line on the console, and the last one is kept.
    public class AudioSource : Behaviour
    {
        public static string lastPlayed;
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;

        public void Play() => Hear($"music {clip?.name}");
        public void PlayOneShot(AudioClip clip) => Hear($"sound {clip?.name} volume {volume:0.##} pitch {pitch:0.##}");

        private static void Hear(string line)
        {
            lastPlayed = line;
            Console.WriteLine(line);
        }
    }

    public class ParticleSystem : Component
    {
        public bool playOnAwake;
        public bool isPlaying { get; private set; }

        private void Awake()
        {
            if (playOnAwake)
            {
                Play();
            }
        }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine($"effect {gameObject.name}");
        }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        // The state last played.
        public string state;

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.GetValueOrDefault(name);
        public void Play(string stateName) => state = stateName;
    }

    public class TrailRenderer : Component
    {
        public bool emitting;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public class SpaceAttribute : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }
}
