/*
 * Handles the physics body's trigger-exit event. A departing collider whose game object passes the
 * tag and layer filter is stored as a caster target by the collection method, and a trigger-leave
 * target-found event then carries the collider on.
 */
using Assets.Scripts.Attributes;
using Assets.Scripts.Constants;
using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.Effect.CasterTargetFinder
{
    public class TriggerExitFinder : CollisionFinder
    {
        #region Monobehavior

        protected override void Initialize()
        {

        }

        protected override void Deinitialize()
        {

        }

        #endregion

        #region OnTrigger Event

        [GameScriptEvent(GameScriptEvent.OnPhysicsBodyOnTriggerExit2D)]
        public void OnPhysicsBodyTriggerExit2D(Collider2D col)
        {
            if (TagAndLayerMatch(col.gameObject))
            {
                ChangeTargets(col.gameObject);
                TriggerGameScriptEvent(GameScriptEvent.OnTargetFoundTriggerLeave, new object[] { col });
            }
        }

        #endregion
    }
}
