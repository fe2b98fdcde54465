/*
 * Static impression-listener entry point on a MonoBehaviour; its body does not use the callback.
 */
using System;
using UnityEngine;

public class GAHyperBidIntegration : MonoBehaviour
{
    public static void ListenForImpressions(Action<string> callback)
    {
        
    }
}
