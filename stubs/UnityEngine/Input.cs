// Stand-in for the Unity engine: input that the host sets, the console and the cursor.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public enum KeyCode { None = 0, Space = 32 }

public static class Input {
    public static Vector3 mousePosition;
    // The mouse button that goes down in the coming frame, or -1.
    public static int mouseButtonDown = -1;
    public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
    public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
    static HashSet<KeyCode> before = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();

    internal static void Clear() {
        mouseButtonDown = -1;
        held.Clear();
        axes.Clear();
        before.Clear();
    }

    internal static void NextFrame() {
        pressed = new HashSet<KeyCode>(held);
        pressed.ExceptWith(before);
        before = new HashSet<KeyCode>(held);
    }

    public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;

    public static bool GetKey(KeyCode key) => held.Contains(key);

    // True only in the first frame that the key is held.
    public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);

    public static bool GetMouseButtonDown(int button) => button == mouseButtonDown;
}

public static class Debug {
    static string last;

    internal static void Clear() => last = null;

    // Writes to standard output; a message equal to the one just before it is not repeated.
    public static void Log(object message) {
        string line = message?.ToString();
        if (line != last)
            Console.WriteLine(line);
        last = line;
    }
}

public enum CursorLockMode { None, Locked, Confined }

public static class Cursor {
    public static CursorLockMode lockState;
    public static bool visible = true;
}

// Editor only: draws nothing here.
public static class Gizmos {
    public static void DrawRay(Vector3 from, Vector3 direction) { }
}
