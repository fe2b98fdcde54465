/*
 * Static impression-listener entry point; its body does not use the given callback.
 */
using System;
using UnityEngine;

public class GAMaxIntegration
{
    public static void ListenForImpressions(Action<string> callback)
    {
    }
}
