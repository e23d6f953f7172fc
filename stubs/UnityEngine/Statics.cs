// Stand-in for the game engine's API (the engine is not rebuilt): time, input, the cursor, the
// application, logging, gizmos and inspector attributes. There is no renderer, camera or editor.
using System;

namespace UnityEngine
{
    public static class Time
    {
        public static float time => Engine.frame * Engine.DeltaTime;
        public static float deltaTime => Engine.DeltaTime;
    }

    public enum KeyCode
    {
        Escape,
        L
    }

    // Reads what the host set for this frame.
    public static class Input
    {
        public static bool GetButtonDown(string buttonName) => Engine.pressed.Contains(buttonName);
        public static bool GetKeyDown(KeyCode key) => Engine.pressed.Contains(key.ToString());
        public static float GetAxis(string axisName) => Engine.axes.TryGetValue(axisName, out float value) ? value : 0;
    }

    public enum CursorLockMode
    {
        None,
        Locked
    }

    public enum CursorMode
    {
        Auto
    }

    public class Texture2D : Object
    {
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }

        // Only the image changes, and there is no screen to show it.
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
        }
    }

    public static class Application
    {
        // The host's loop ends when it sees this.
        public static void Quit()
        {
            Engine.QuitCalled = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);

        // Nothing is drawn: there is no renderer.
        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }

    // Nothing is drawn: there is no editor.
    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }
}
