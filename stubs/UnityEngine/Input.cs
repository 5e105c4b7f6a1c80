// A plain stand-in for the Unity engine: keys and mouse, time, the camera, the screen and the stored prefs.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { None, Space, Escape, A, D, J, W, UpArrow, LeftArrow, RightArrow, Mouse0 }

    public static class Input
    {
        // The keys the host holds down now.
        public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> last = new HashSet<KeyCode>();
        public static Vector3 mousePosition;

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !last.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && last.Contains(key);

        /// <summary>
        /// Every axis but Horizontal reads 0 here, while Unity's default Vertical axis follows W, S
        /// and the up and down arrows.
        /// </summary>
        public static float GetAxisRaw(string axisName) => axisName != "Horizontal" ? 0 :
            (GetKey(KeyCode.D) || GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.A) || GetKey(KeyCode.LeftArrow) ? 1 : 0);
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public static class Screen
    {
        public static bool fullScreen;
    }

    public class Camera : Behaviour
    {
        public static Camera main => Engine.Live().Where(g => g.CompareTag("MainCamera")).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        // One pixel is one world unit from the camera's position.
        public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + new Vector3(position.x, position.y);
    }

    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, int> prefs = new Dictionary<string, int>();
        public static int GetInt(string key) => prefs.GetValueOrDefault(key);
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static void DeleteAll() => prefs.Clear();
    }
}
