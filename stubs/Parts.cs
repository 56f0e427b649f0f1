// Stand-in for the game engine's input, time, log and data-holding parts (UnityEngine): nothing is
// drawn, played or simulated; what would be is kept in public fields for the host to read.
using System;
using System.Collections.Generic;
namespace UnityEngine;

public static class Input
{
    public static Dictionary<string, float> axes = new Dictionary<string, float>();
    public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
}

public static class Time
{
    public static float deltaTime, time;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
    /// <summary>
    /// Draws nothing in this stub, unlike Unity, which shows the line in the Scene view for the
    /// given duration.
    /// </summary>
    public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
}

public class HeaderAttribute : Attribute
{
    public HeaderAttribute(string header) { }
}

public class WaitForSeconds
{
    public float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public class WaitForEndOfFrame { }

public class Sprite : Object { }
public class Mesh : Object { }
public class MeshFilter : Component { public Mesh sharedMesh; }
public class SkinnedMeshRenderer : Behaviour { public Mesh sharedMesh; }
public class Collider : Component { }
public class Canvas : Behaviour { }
public class CanvasGroup : Component { public bool blocksRaycasts = true; }

public class AudioSource : Behaviour
{
    public int timesPlayed;
    /// <summary>
    /// Only counts calls here, while Unity starts playing the clip.
    /// </summary>
    public void Play() => timesPlayed++;
}

public class Animation : Behaviour
{
    public bool isPlaying;
    public void Play() => isPlaying = true;
    public void Stop() => isPlaying = false;
}

public class ParticleSystem : Component
{
    public bool emissionEnabled = true;
    public Mesh shapeMesh;
    public float simulatedTime;
    public EmissionModule emission => new EmissionModule { system = this };
    public ShapeModule shape => new ShapeModule { system = this };
    public void Simulate(float t) => simulatedTime += t;

    public struct EmissionModule
    {
        internal ParticleSystem system;
        public bool enabled { get => system.emissionEnabled; set => system.emissionEnabled = value; }
    }

    public struct ShapeModule
    {
        internal ParticleSystem system;
        public Mesh mesh { get => system.shapeMesh; set => system.shapeMesh = value; }
    }
}
