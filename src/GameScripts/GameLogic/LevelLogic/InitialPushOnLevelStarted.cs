/*
 * Pushes this object downward when a gameplay level starts, using the inspector-set Speed and
 * Time.
 */
using Assets.Scripts.Attributes;
using Assets.Scripts.Constants;
using Assets.Scripts.Utility;
using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.LevelLogic
{
    public class InitialPushOnLevelStarted : GameLogic {
        public float Speed;
        public float Time;

        protected override void Initialize()
        {
        }

        protected override void Deinitialize()
        {
        }

        [GameEvent(GameEvent.OnGamePlayLevelStarted)]
        public void OnLevelStarted()
        {
            // Direction (0, -1) with a sine ease-out, so the push slows as it ends.
            gameObject.TriggerGameScriptEvent(GameScriptEvent.PushToDirection,
                new Vector2(0, -1),
                Speed,
                Time,
                EasingType.Sine,
                EasingCurve.Out,
                true);
        }
    }
}
