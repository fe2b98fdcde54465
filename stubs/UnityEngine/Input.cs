// Stand-in for the engine's UnityEngine.Input, Touch, TouchPhase and KeyCode (not the engine's code): only what the
// game's scripts read. The host sets the mouse and touches through the Set* methods (no key is ever pressed and
// every axis reads 0); after each frame the core calls NextFrame, which ends that frame's presses and releases as
// the engine does.
using System;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { A = 97, D = 100, S = 115 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        /// <summary>How far the finger moved since the last frame.</summary>
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }

        public Touch(int fingerId, Vector2 position, TouchPhase phase, Vector2 deltaPosition = default)
        {
            this.fingerId = fingerId;
            this.position = position;
            this.phase = phase;
            this.deltaPosition = deltaPosition;
        }
    }

    public static class Input
    {
        const int Buttons = 3;
        static readonly bool[] held = new bool[Buttons], down = new bool[Buttons], up = new bool[Buttons];
        static Touch[] current = new Touch[0];

        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButton(int button) => Valid(button) && held[button];
        public static bool GetMouseButtonDown(int button) => Valid(button) && down[button];
        public static bool GetMouseButtonUp(int button) => Valid(button) && up[button];
        static bool Valid(int button)
        {
            if (button < 0 || button >= Buttons) throw new ArgumentException("Invalid mouse button index.");
            return true;
        }

        public static int touchCount => current.Length;
        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= current.Length) throw new ArgumentException("Index out of bounds.");
            return current[index];
        }

        public static float GetAxis(string axisName) => 0f;

        public static bool GetKeyDown(KeyCode key) => false;

        // ---- Set by the host.

        /// <summary>Puts the pointer at that screen position (pixels) and holds or releases a button; a change of
        /// hold is that frame's press or release.</summary>
        public static void SetMouse(Vector3 position, bool pressed, int button = 0)
        {
            Valid(button);
            mousePosition = position;
            if (pressed && !held[button]) down[button] = true;
            if (!pressed && held[button]) up[button] = true;
            held[button] = pressed;
        }

        /// <summary>The fingers on the screen this frame. Fingers left Began or Moved become Stationary next frame,
        /// and Ended or Canceled ones go away.</summary>
        public static void SetTouches(params Touch[] fingers)
        {
            current = (Touch[])(fingers ?? new Touch[0]).Clone();
            // On a phone the first finger also moves and presses the mouse (button 0), as the engine does.
            if (current.Length > 0)
            {
                var first = current[0];
                SetMouse(first.position, first.phase != TouchPhase.Ended && first.phase != TouchPhase.Canceled);
            }
        }

        /// <summary>Called by the core after every frame.</summary>
        internal static void NextFrame()
        {
            Array.Clear(down, 0, Buttons);
            Array.Clear(up, 0, Buttons);
            current = current.Where(t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
                .Select(t => new Touch(t.fingerId, t.position, TouchPhase.Stationary)).ToArray();
        }
    }
}
