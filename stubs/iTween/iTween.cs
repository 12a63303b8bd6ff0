/* Stand-in for the iTween library with its iTweenExtensions and EaseType: a tween is an iTween component on its target that
   waits its delay, eases from the start value to the target on scaled time, ends exactly there and removes itself. */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only two ease types exist here, and Ease runs the bounce curve for every type but linear; iTween
/// has many more.
/// </summary>
public enum EaseType
{
    linear,
    easeOutBounce
}

public class iTween : MonoBehaviour
{
    private static readonly List<iTween> Running = new List<iTween>();

    internal enum Kind
    {
        Move,
        Scale,
        Rotate
    }

    internal Kind kind;
    internal Vector3 amount;
    internal float time;
    internal float delay;
    internal EaseType easeType;

    private Vector3 _from;
    private float _elapsed;
    private bool _started;
    private bool _paused;
    private bool _stopped;

    public static void Stop()
    {
        foreach (iTween tween in Running.ToArray())
        {
            tween.Finish();
        }
    }

    public static void Pause()
    {
        foreach (iTween tween in Running)
        {
            tween._paused = true;
        }
    }

    public static void Resume()
    {
        foreach (iTween tween in Running)
        {
            tween._paused = false;
        }
    }

    internal static void Launch(GameObject target, Kind kind, Vector3 amount, float time, float delay, EaseType easeType)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.amount = amount;
        tween.time = time;
        tween.delay = delay;
        tween.easeType = easeType;
        Running.Add(tween);
    }

    private void Update()
    {
        if (_stopped || _paused)
        {
            return;
        }
        _elapsed += Time.deltaTime;
        if (_elapsed < delay)
        {
            return;
        }
        if (!_started)
        {
            _from = kind == Kind.Move ? transform.position : kind == Kind.Scale ? transform.localScale : transform.localEulerAngles;
            _started = true;
        }
        float t = time <= 0f ? 1f : Math.Min(1f, (_elapsed - delay) / time);
        Vector3 to = kind == Kind.Scale ? amount : Offset(_from, amount, kind == Kind.Move ? 1f : 360f);
        Vector3 value = t >= 1f ? to : Vector3.Lerp(_from, to, Ease(t));
        if (kind == Kind.Move)
        {
            transform.position = value;
        }
        else if (kind == Kind.Scale)
        {
            transform.localScale = value;
        }
        else
        {
            transform.localEulerAngles = value;
        }
        if (t >= 1f)
        {
            Finish();
        }
    }

    private void OnDestroy()
    {
        Running.Remove(this);
    }

    private void Finish()
    {
        _stopped = true;
        Running.Remove(this);
        Destroy(this);
    }

    private static Vector3 Offset(Vector3 from, Vector3 amount, float factor)
    {
        return new Vector3(from.x + amount.x * factor, from.y + amount.y * factor, from.z + amount.z * factor);
    }

    private float Ease(float t)
    {
        if (easeType == EaseType.linear)
        {
            return t;
        }
        if (t < 1f / 2.75f)
        {
            return 7.5625f * t * t;
        }
        if (t < 2f / 2.75f)
        {
            t -= 1.5f / 2.75f;
            return 7.5625f * t * t + 0.75f;
        }
        if (t < 2.5f / 2.75f)
        {
            t -= 2.25f / 2.75f;
            return 7.5625f * t * t + 0.9375f;
        }
        t -= 2.625f / 2.75f;
        return 7.5625f * t * t + 0.984375f;
    }
}

public static class iTweenExtensions
{
    public static void MoveBy(this GameObject target, Vector3 amount, float time, float delay, EaseType easeType)
    {
        iTween.Launch(target, iTween.Kind.Move, amount, time, delay, easeType);
    }

    public static void ScaleTo(this GameObject target, Vector3 scale, float time, float delay, EaseType easeType)
    {
        iTween.Launch(target, iTween.Kind.Scale, scale, time, delay, easeType);
    }

    /* amount counts full turns per axis */
    public static void RotateBy(this GameObject target, Vector3 amount, float time, float delay, EaseType easeType)
    {
        iTween.Launch(target, iTween.Kind.Rotate, amount, time, delay, easeType);
    }
}
