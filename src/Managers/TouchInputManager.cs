/*
 * Reads the frame's touches on each Update and forwards each one to the static delegate registered
 * for its phase: began, ended, moved or stationary. Listeners attach to static fields, so their
 * registrations are shared by all instances and are not tied to this object's lifetime. A touch
 * whose phase has no handler, and any canceled touch, is dropped. Setting BlockInput skips
 * dispatch for whole frames. The object persists across scene loads and is located lazily through
 * Instance.
 */
using UnityEngine;

namespace Assets.Scripts.Managers
{
	/// <summary>
	/// Input manager written specifically for touch device input. Any touch event are sent to the given event handler.
	/// </summary>
	public class TouchInputManager : MonoBehaviour
	{
		private static TouchInputManager _instance;

		public static TouchInputManager Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = FindObjectOfType<TouchInputManager>();
				}

				return _instance;
			}
		}

		public delegate void OnBeginTouchCaptured(Touch touch);
		public delegate void OnEndTouchCaptured(Touch touch);
		public delegate void OnMoveTouchCaptured(Touch touch);
		public delegate void OnStationaryTouchCaptured(Touch touch);

		/// <summary>
		/// These fields are null until assigned; each one is checked for null before it is invoked,
		/// so unregistered phases are skipped rather than throwing.
		/// </summary>
		public static OnBeginTouchCaptured OnBeginTouchCapturedHandler = null;
		public static OnEndTouchCaptured OnEndTouchCapturedHandler = null;
		public static OnMoveTouchCaptured OnMoveTouchCapturedHandler = null;
		public static OnStationaryTouchCaptured OnStationaryTouchCapturedHandler = null;

		public bool BlockInput = false;

		private void Awake()
		{
			DontDestroyOnLoad(gameObject);
		}

		private void Update()
		{
			// While this is true, the frame's touches are discarded and are not queued for later
			// delivery.
			if (BlockInput)
			{
				return;
			}

			// The branches are exclusive, so each touch reaches at most one handler.
			foreach (var t in Input.touches)
			{
				if (t.phase == TouchPhase.Began && OnBeginTouchCapturedHandler != null)
				{
					OnBeginTouchCapturedHandler.Invoke(t);
				}
				else if (t.phase == TouchPhase.Ended && OnEndTouchCapturedHandler != null)
				{
					OnEndTouchCapturedHandler.Invoke(t);
				}
				else if (t.phase == TouchPhase.Moved && OnMoveTouchCapturedHandler != null)
				{
					OnMoveTouchCapturedHandler.Invoke(t);
				}
				else if (t.phase == TouchPhase.Stationary && OnStationaryTouchCapturedHandler != null)
				{
					OnStationaryTouchCapturedHandler.Invoke(t);
				}
			}
		}
	}
}
