using UnityEngine;

/// <summary>
/// Easing curves: each goes from min at t = 0 to max at t = totaltime.
/// </summary>
public static class Easing
{
    public static float QuadIn(float t, float totaltime, float min, float max)
    {
        t /= totaltime;
        return (max - min) * t * t + min;
    }

    public static float QuadInOut(float t, float totaltime, float min, float max)
    {
        t /= totaltime / 2;
        if (t < 1) return (max - min) / 2 * t * t + min;
        t -= 1;
        return -(max - min) / 2 * (t * (t - 2) - 1) + min;
    }

    public static float CubicIn(float t, float totaltime, float min, float max)
    {
        t /= totaltime;
        return (max - min) * t * t * t + min;
    }

    public static float CubicInOut(float t, float totaltime, float min, float max)
    {
        t /= totaltime / 2;
        if (t < 1) return (max - min) / 2 * t * t * t + min;
        t -= 2;
        return (max - min) / 2 * (t * t * t + 2) + min;
    }
}
