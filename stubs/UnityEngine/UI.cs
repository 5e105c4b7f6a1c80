// A plain stand-in for the Unity engine: UI widgets, TextMeshPro text, the audio mixer and scene loading.
using System;

namespace UnityEngine.Events
{
    public class UnityEvent<T>
    {
        private Action<T> calls;
        public void AddListener(Action<T> call) => calls += call;
        public void Invoke(T arg) => calls?.Invoke(arg);
    }
}

namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        private float current, min, max = 1;
        public bool wholeNumbers;

        public float minValue { get => min; set { min = value; this.value = current; } }
        public float maxValue { get => max; set { max = value; this.value = current; } }
        public float value { get => current; set => current = Math.Min(Math.Max(wholeNumbers ? MathF.Round(value) : value, min), max); }
    }

    public class Toggle : Behaviour
    {
        private bool on;
        public Events.UnityEvent<bool> onValueChanged = new Events.UnityEvent<bool>();

        // A change calls the listeners, as the Inspector's wiring does.
        public bool isOn
        {
            get => on;
            set
            {
                if (on != value)
                {
                    on = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The host's builder, called with a scene's index when that scene loads.
        public static Action<int> builder;
        public static int current { get; internal set; }
        internal static int? pending;

        // Loads at the end of the frame: all but the kept objects go, then the builder runs.
        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;
    }
}
