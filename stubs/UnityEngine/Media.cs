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

    // The speaker: each sound is a line on the console.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;

        public void Play() => Console.WriteLine($"music {clip?.name}");
        public void PlayOneShot(AudioClip clip) => Console.WriteLine($"sound {clip?.name} volume {volume:0.##} pitch {pitch:0.##}");
    }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// This starts false here, while a new Unity particle system has play on awake turned on.
        /// </summary>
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
