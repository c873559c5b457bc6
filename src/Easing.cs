/*
 * Computes eased values where each curve maps elapsed time t out of duration d onto a start b plus
 * a change c. The change helpers turn a from/to pair into that form, with c as to minus from, and
 * pick the curve by EaseType. Vectors are eased one axis at a time with the same t, d and curve.
 */
using UnityEngine;

public static class Easing
{
    /// <summary>
    /// At t=0 every curve returns from, and at t=d every curve returns to, since each reduces to
    /// c+b there.
    /// </summary>
    public static float changeValue(float from, float to,
        float t, float d, EaseType type)
    {
        var c = to - from;
        if (type == EaseType.Linear)
            return Easing.Linear(t, from, c, d);
        else if (type == EaseType.EaseInQuad)
            return Easing.EaseInQuad(t, from, c, d);
        else if (type == EaseType.EaseOutQuad)
            return Easing.EaseOutQuad(t, from, c, d);
        else return 0f;
    }

    public static Vector2 changeVector2(Vector2 from, Vector2 to,
        float t, float d, EaseType type)
    {
        // c and c1 are the per-axis changes; both axes share t and d, so they start and finish
        // together.
        var c = to.x - from.x;
        var c1 = to.y - from.y;
        float x, y;

        if (type == EaseType.Linear)
        {
            x = Easing.Linear(t, from.x, c, d);
            y = Easing.Linear(t, from.y, c1, d);
        } else if (type == EaseType.EaseInQuad)
        {
            x = Easing.EaseInQuad(t, from.x, c, d);
            y = Easing.EaseInQuad(t, from.y, c1, d);
        } else if (type == EaseType.EaseOutQuad)
        {
            x = Easing.EaseOutQuad(t, from.x, c, d);
            y = Easing.EaseOutQuad(t, from.y, c1, d);
        } else
        {
            x = 0;
            y = 0;
        }

        return new Vector2(x, y);
    }

    public static Vector3 changeVector3(Vector3 from, Vector3 to,
        float t, float d, EaseType type)
    {
        // Each axis gets its own change, but all three follow the same curve and timing.
        var c = to.x - from.x;
        var c1 = to.y - from.y;
        var c2 = to.z - from.z;
        float x, y, z;

        if (type == EaseType.Linear)
        {
            x = Easing.Linear(t, from.x, c, d);
            y = Easing.Linear(t, from.y, c1, d);
            z = Easing.Linear(t, from.z, c2, d);
        }
        else if (type == EaseType.EaseInQuad)
        {
            x = Easing.EaseInQuad(t, from.x, c, d);
            y = Easing.EaseInQuad(t, from.y, c1, d);
            z = Easing.EaseInQuad(t, from.z, c2, d);
        }
        else if (type == EaseType.EaseOutQuad)
        {
            x = Easing.EaseOutQuad(t, from.x, c, d);
            y = Easing.EaseOutQuad(t, from.y, c1, d);
            z = Easing.EaseOutQuad(t, from.z, c2, d);
        }
        else
        {
            x = 0;
            y = 0;
            z = 0;
        }

        return new Vector3(x, y, z);
    }

    /// <summary>
    /// Straight-line interpolation: b=0, c=10, t=1, d=2 gives 5. d must be nonzero, because float
    /// division by zero yields infinity or NaN.
    /// </summary>
    public static float Linear(float t, float b, float c, float d)
    {
        return c * t / d + b;
    }

    public static float EaseInQuad(float t, float b, float c, float d)
    {
        // t becomes t/d before it is squared; b=0, c=10, t=1, d=2 gives 2.5.
        return c * (t /= d) * t + b;
    }

    /// <summary>
    /// A decelerating quadratic where t is scaled to t/d first: b=0, c=10, t=1, d=2 gives t=0.5 and
    /// -10*0.5*(-1.5)=7.5, ahead of the linear 5.
    /// </summary>
    public static float EaseOutQuad(float t, float b, float c, float d)
    {
        return -c * (t /= d) * (t - 2) + b;
    }
}
