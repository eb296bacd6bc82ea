using System;

/// <summary>
/// Penner's easing curves: from b at t = 0 to b + c at t = d.
/// </summary>
public class Ease
{
    public enum EaseType
    {
        SineEaseIn,
        SineEaseOut,
        BounceEaseOut
    }

    /// <summary>
    /// Takes doubles so callers can pass float or double values, and returns a float, which is
    /// what every caller assigns the result to.
    /// </summary>
    public static float GetValue(EaseType type, double t, double b = 0, double c = 1, double d = 1)
    {
        switch (type)
        {
            case EaseType.SineEaseIn:
                return (float)(-c * Math.Cos(t / d * (Math.PI / 2)) + c + b);
            case EaseType.SineEaseOut:
                return (float)(c * Math.Sin(t / d * (Math.PI / 2)) + b);
            default:
                return (float)BounceEaseOut(t, b, c, d);
        }
    }

    static double BounceEaseOut(double t, double b, double c, double d)
    {
        t /= d;
        if (t < 1 / 2.75)
        {
            return c * (7.5625 * t * t) + b;
        }
        if (t < 2 / 2.75)
        {
            t -= 1.5 / 2.75;
            return c * (7.5625 * t * t + 0.75) + b;
        }
        if (t < 2.5 / 2.75)
        {
            t -= 2.25 / 2.75;
            return c * (7.5625 * t * t + 0.9375) + b;
        }
        t -= 2.625 / 2.75;
        return c * (7.5625 * t * t + 0.984375) + b;
    }
}
