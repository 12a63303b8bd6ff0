/*
 * Easing functions of a progress t, 0 at the start and 1 at the end. EaseIn starts slow, EaseOut
 * ends slow and EaseInOut does both. Values of t outside [0, 1] follow the same curve on.
 */
using System;

namespace Assets.Scripts.Utility
{
    public enum EasingType
    {
        Linear,
        Sine,
        Cubic,
        Quintic,
    }

    public enum EasingCurve
    {
        In,
        Out,
        InOut,
    }

    public static class Easing
    {
        public static float EaseIn(float t, EasingType type)
        {
            switch (type)
            {
                case EasingType.Sine:
                    return 1 - MathF.Cos(t * MathF.PI / 2);
                case EasingType.Cubic:
                    return t * t * t;
                case EasingType.Quintic:
                    return t * t * t * t * t;
                default:
                    return t;
            }
        }

        public static float EaseOut(float t, EasingType type)
        {
            return 1 - EaseIn(1 - t, type);
        }

        public static float EaseInOut(float t, EasingType type)
        {
            return t < 0.5f ? EaseIn(2 * t, type) / 2 : 1 - EaseIn(2 - 2 * t, type) / 2;
        }
    }
}
