// The typed commands of the start: a finger on the grid, buttons, toggles, scene calls, touches, time, focus,
// pause and the phone's packages.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Commands
{
    /// <summary>
    /// Seconds of engine time run after each click or toggle, in the same unit as the wait
    /// command's argument, so that what the press sets off can play out before the next command is
    /// read.
    /// </summary>
    const float ClickSettle = 0.6f;

    /// <summary>
    /// The first word picks the command and the words after it are its arguments. The argument
    /// count is not checked, so a line with fewer words than its command needs throws from the
    /// array index, and so does an empty line at a[0].
    /// </summary>
    public static void Run(string line)
    {
        // Dropping empty entries lets repeated spaces separate words, so "tap  2   3" reads as
        // ["tap","2","3"].
        var a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Parsing with the invariant culture reads "1.5" the same on every machine locale; a comma
        // decimal such as "1,5" throws FormatException.
        float F(int i) => float.Parse(a[i], CultureInfo.InvariantCulture);
        switch (a[0])
        {
            case "tap": Tap(int.Parse(a[1]), int.Parse(a[2])); break;
            case "click": Click(a[1]); break;
            case "toggle": Toggle(a[1]); break;
            case "call": Call(a[1], a[2]); break;
            case "drag": Drag(new Vector2(F(1), F(2)), new Vector2(F(3), F(4))); break;
            case "pinch": Pinch(F(1), F(2)); break;
            case "wait": EngineHost.Run(F(1)); break;
            // Only the exact word "on" turns focus or pause on, and any other word turns it off.
            // The frame that follows lets components react to the change before the next command
            // runs.
            case "focus": EngineHost.Focus(a[1] == "on"); EngineHost.Frame(); break;
            case "pause": EngineHost.Pause(a[1] == "on"); EngineHost.Frame(); break;
            case "install": AndroidDevice.Install(a[1]); Console.WriteLine("installed " + a[1]); break;
            case "uninstall": AndroidDevice.Uninstall(a[1]); Console.WriteLine("uninstalled " + a[1]); break;
            default: Console.WriteLine("unknown command: " + a[0]); break;
        }
    }

    /// <summary>A finger down and up on a grid cell, through the grid's event trigger.</summary>
    static void Tap(int row, int col)
    {
        var play = GameManager.gamePlay;
        var trigger = UnityEngine.Object.FindObjectOfType<GridTrigger>();
        if (play == null || !play.gameObject.activeInHierarchy || trigger == null) { Console.WriteLine("the grid is not on the screen"); return; }
        // The cells are laid out row-major in activePlace, with colum cells per row.
        int cols = play.colum;
        // A column is checked against the column count, but a row is checked only through the list
        // length. With 5 columns and 22 cells, row 4 col 1 gives index 21 and is accepted, while
        // row 4 col 2 gives index 22 and is rejected.
        if (row < 0 || col < 0 || col >= cols || row * cols + col >= play.activePlace.Count) { Console.WriteLine("no such cell"); return; }
        // The cell's world position goes through the main camera into screen pixels, the space the
        // mouse position uses.
        Vector3 at = Camera.main.WorldToScreenPoint(play.activePlace[row * cols + col].transform.position);
        // The mouse state is set before each event is invoked, so listeners that read the pointer
        // see the press at that cell. A frame between down and up makes the held button visible to
        // the engine for one frame.
        Input.SetMouse(at, true);
        trigger.pointerDown.Invoke();
        EngineHost.Frame();
        Input.SetMouse(at, false);
        trigger.pointerUp.Invoke();
        EngineHost.Frame();
    }

    /// <summary>
    /// GameObject.Find returns only active objects. When it finds nothing, the first object from
    /// EngineHost.Objects() with an equal name is used, which lets Call reach objects that Find
    /// misses.
    /// </summary>
    static GameObject Find(string name) =>
        GameObject.Find(name) ?? EngineHost.Objects().FirstOrDefault(g => g.name == name);

    static void Click(string name)
    {
        // Click looks the object up with GameObject.Find only, not through the fallback in Find,
        // so the button's object has to be active.
        var g = GameObject.Find(name);
        var b = g?.GetComponent<Button>();
        if (b == null) { Console.WriteLine("no button on the screen named " + name); return; }
        // A false result from Click is only reported. The settle time still runs, so every click
        // command advances the engine by the same amount.
        if (!b.Click()) Console.WriteLine(name + " can't be clicked now");
        EngineHost.Run(ClickSettle);
    }

    static void Toggle(string name)
    {
        // Toggle is written out in full because the method's own name hides the UI type here.
        var t = GameObject.Find(name)?.GetComponent<UnityEngine.UI.Toggle>();
        if (t == null) { Console.WriteLine("no toggle on the screen named " + name); return; }
        if (!t.Click()) Console.WriteLine(name + " can't be toggled now");
        EngineHost.Run(ClickSettle);
    }

    /// <summary>A public method without parameters of a component on that object, as a scene event or context menu calls it.</summary>
    static void Call(string name, string method)
    {
        var g = Find(name);
        if (g == null) { Console.WriteLine("no object named " + name); return; }
        // Components are tried in the order GetComponents returns them, and the first one with a
        // matching method is the only one called.
        foreach (var c in g.GetComponents<Component>())
        {
            // The lookup asks for a public instance method with an empty parameter list, so
            // overloads that take arguments are skipped and a private method is never found.
            var m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public, Type.EmptyTypes);
            if (m == null) continue;
            try
            {
                var result = m.Invoke(c, null);
                // A returned IEnumerator is started as a coroutine on the component that returned
                // it, provided that component is a MonoBehaviour. Any other non-null result is
                // printed.
                if (result is System.Collections.IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
                else if (result != null) Console.WriteLine(result);
            }
            catch (TargetInvocationException e) { Console.WriteLine($"{method} on {name}: {e.InnerException}"); }
            // The frame runs whether or not the call threw, and the method returns, so no later
            // component is tried.
            EngineHost.Frame();
            return;
        }
        Console.WriteLine($"no public method {method}() on {name}");
    }

    /// <summary>
    /// The number of Moved samples used by both drag and pinch.
    /// </summary>
    const int Steps = 10;

    static void Drag(Vector2 from, Vector2 to)
    {
        Vector2 last = from;
        Input.SetTouches(new Touch { fingerId = 0, position = from, phase = TouchPhase.Began });
        EngineHost.Frame();
        for (int i = 1; i <= Steps; i++)
        {
            // Each sample moves linearly from the start point. For a drag from (0,0) to (100,50),
            // step 3 is at (30,15) with a delta of (10,5) from step 2.
            Vector2 p = from + (to - from) * ((float)i / Steps);
            Input.SetTouches(new Touch { fingerId = 0, position = p, deltaPosition = p - last, phase = TouchPhase.Moved });
            EngineHost.Frame();
            last = p;
        }
        // The Ended touch sits at the exact end point, and its deltaPosition keeps its default
        // value.
        Input.SetTouches(new Touch { fingerId = 0, position = to, phase = TouchPhase.Ended });
        EngineHost.Frame();
        // Clearing the touches and running one more frame leaves no finger down for whatever comes
        // next.
        Input.SetTouches();
        EngineHost.Frame();
    }

    /// <summary>Two fingers either side of the screen's centre, from d1 to d2 pixels apart.</summary>
    static void Pinch(float d1, float d2)
    {
        // The centre is in pixels. On a 1080×1920 screen it is (540,960).
        var centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
        Touch Finger(int id, float d, float prev, TouchPhase phase)
        {
            // Finger 0 sits half the distance to the left and finger 1 half the distance to the
            // right, so the two are d apart. With d = 200 on that screen they are at (440,960) and
            // (640,960).
            float side = id == 0 ? -0.5f : 0.5f;
            return new Touch
            {
                fingerId = id, phase = phase,
                position = centre + new Vector2(side * d, 0),
                deltaPosition = new Vector2(side * (d - prev), 0),
            };
        }
        // In the Began frame prev equals d1, so both deltas are zero.
        Input.SetTouches(Finger(0, d1, d1, TouchPhase.Began), Finger(1, d1, d1, TouchPhase.Began));
        EngineHost.Frame();
        float last = d1;
        for (int i = 1; i <= Steps; i++)
        {
            // The distance moves linearly from d1 to d2. From 200 to 400, step 5 gives 300, and
            // each finger's delta is ±10 per step.
            float d = d1 + (d2 - d1) * i / Steps;
            Input.SetTouches(Finger(0, d, last, TouchPhase.Moved), Finger(1, d, last, TouchPhase.Moved));
            EngineHost.Frame();
            last = d;
        }
        // The pinch sends no Ended phase; the fingers go straight from Moved to no touches.
        Input.SetTouches();
        EngineHost.Frame();
    }
}
