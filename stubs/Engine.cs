// Stand-in for the Unity engine's services (UnityEngine): game time, screen, touches, the orthographic
// camera, resources, scene loading, the log, PlayerPrefs (in memory), GUI labels and Application.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time;
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public static class Screen
    {
        public static int width;
        public static int height;
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Ended
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    // The host sets the touches of the coming frame.
    public static class Input
    {
        public static Touch[] touches = new Touch[0];

        public static int touchCount => touches.Length;

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }
    }

    // Orthographic, looking along +z.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>
        /// Takes a disabled camera too, unlike Unity, where Camera.main gives only an enabled
        /// camera tagged MainCamera.
        /// </summary>
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        private float unitsPerPixel => 2 * orthographicSize / Screen.height;

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(position), Vector3.forward);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // The camera's rotation is ignored here, unlike Unity, which maps points through the
            // camera's full transform.
            return transform.position + new Vector3((position.x - Screen.width / 2f) * unitsPerPixel, (position.y - Screen.height / 2f) * unitsPerPixel, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 offset = position - transform.position;
            return new Vector3(offset.x / unitsPerPixel + Screen.width / 2f, offset.y / unitsPerPixel + Screen.height / 2f, offset.z);
        }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            return EngineHost.resources.TryGetValue(path, out Object asset) ? asset : null;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("error: " + message);
        }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values = new Dictionary<string, object>();

        public static bool HasKey(string key) => values.ContainsKey(key);

        public static int GetInt(string key) => values.TryGetValue(key, out object value) && value is int number ? number : 0;

        public static void SetInt(string key, int value) => values[key] = value;

        public static string GetString(string key, string defaultValue) => values.TryGetValue(key, out object value) && value is string text ? text : defaultValue;

        public static void SetString(string key, string value) => values[key] = value;
    }

    // Keeps what was drawn in this frame.
    public static class GUI
    {
        public static List<string> labels = new List<string>();

        /// <summary>
        /// Draws nothing and ignores the position, unlike Unity's GUI.Label.
        /// </summary>
        public static void Label(Rect position, string text)
        {
            labels.Add(text);
        }
    }

    public static class Application
    {
        public static string identifier = string.Empty;

        public static void OpenURL(string url)
        {
            // Only prints the URL, unlike Unity, which opens it.
            Console.WriteLine("open " + url);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadSceneAsync(string sceneName)
        {
            EngineHost.requestScene(sceneName);
        }
    }
}
