/* Stand-in for UnityEngine's Input (the touches the start queued for this frame), Touch, Screen (1080x1920 portrait) and
   Camera (orthographic, 10 units tall, maps viewport and screen points around its position). */
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal static Touch[] current = new Touch[0];

        public static Touch[] touches => (Touch[])current.Clone();
    }

    public enum ScreenOrientation
    {
        Portrait
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1080 by 1920 in this stub, where Unity reports the real screen.
        /// </summary>
        public static int width => 1080;

        public static int height => 1920;

        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;

        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public class Camera : Behaviour
    {
        internal static readonly List<Camera> all = new List<Camera>();

        public Camera()
        {
            all.Add(this);
        }

        /* The first enabled camera tagged "MainCamera" on an active scene object. */
        public static Camera main
        {
            get
            {
                all.RemoveAll(c => c.destroyed);
                return all.Find(c => c.isEnabled && !c.go.isAsset && c.go.tag == "MainCamera" && c.go.activeInHierarchy);
            }
        }

        public float orthographicSize { get; set; } = 5f;

        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>
        /// Camera rotation is ignored and the camera is always treated as orthographic.
        /// </summary>
        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            Vector3 at = transform.position;
            float height = orthographicSize * 2f;
            return new Vector3(at.x + (p.x - 0.5f) * height * aspect, at.y + (p.y - 0.5f) * height, at.z + p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p) => ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z));
    }
}
