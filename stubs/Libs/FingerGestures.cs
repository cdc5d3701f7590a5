// Stand-in for FingerGestures (swipe recognizer, screen raycaster) and Uni2D's sprite component.
using System;
using System.Collections.Generic;
using UnityEngine;

public class SwipeGesture
{
    public Vector2 Move { get; internal set; }
    public float Velocity { get; internal set; }
}

public class ScreenRaycaster : MonoBehaviour
{
    public Camera[] Cameras;
}

public class SwipeRecognizer : MonoBehaviour
{
    private static readonly List<SwipeRecognizer> _live = new List<SwipeRecognizer>();

    public float MinDistance = 1f;
    public float MaxDistance = 0f;  // 0: no maximum
    public float MinVelocity = 1f;
    public event Action<SwipeGesture> OnGesture;

    void Awake() { _live.Add(this); }
    void OnDestroy() { _live.Remove(this); }

    // The host's swipe: reaches every active, enabled recognizer; each raises OnGesture if it passes its limits.
    public static void Swipe(Vector2 move, float velocity)
    {
        float d = MathF.Sqrt(move.x * move.x + move.y * move.y);
        foreach (SwipeRecognizer r in _live.ToArray())
        {
            if (r == null || !r.enabled || !r.gameObject.activeInHierarchy || r.OnGesture == null) continue;
            if (d >= r.MinDistance && (r.MaxDistance <= 0f || d <= r.MaxDistance) && velocity >= r.MinVelocity)
                r.OnGesture(new SwipeGesture { Move = move, Velocity = velocity });
        }
    }
}

public class Uni2DSprite : MonoBehaviour
{
}
