// Stand-in for the Wwise sound engine: plays nothing. Each posted event is printed and its name
// kept for the host, as ../shared/engine-stand-in.md describes. It is not Wwise.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AkSoundEngine
{
    /// <summary>
    /// The event names posted so far, for the host to read.
    /// </summary>
    public static readonly List<string> posted = new List<string>();

    public static void PostEvent(string eventName, GameObject gameObject)
    {
        posted.Add(eventName);
        Console.WriteLine($"sound {eventName} ({gameObject.name})");
    }
}
