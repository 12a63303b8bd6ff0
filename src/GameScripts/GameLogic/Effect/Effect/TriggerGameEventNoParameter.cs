/*
 * Raises the configured GameEvent through the base class's TriggerGameEvent with no extra
 * arguments, then ends the activation coroutine immediately.
 */
using System.Collections;
using Assets.Scripts.Constants;
using Assets.Scripts.GameScripts.GameLogic.LevelLogic;
using Assets.Scripts.Utility.GameValue;

using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.Effect.Effect
{
    public class TriggerGameEventNoParameter : Effect
    {
        public GameEvent GameEvent;
        protected override void Initialize()
        {
        }

        protected override IEnumerator ActivateEffectHook()
        {
            TriggerGameEvent(GameEvent);
            yield break;
        }
    }
}
