/*
 * Handles the physics body's trigger-stay event. Each matching overlap updates the caster's
 * targets and raises a trigger-stay target-found event carrying the collider.
 */
using Assets.Scripts.Attributes;
using Assets.Scripts.Constants;
using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.Effect.CasterTargetFinder
{
    public class TriggerStayFinder : CollisionFinder
    {
        #region Monobehavior

        protected override void Initialize()
        {

        }

        protected override void Deinitialize()
        {

        }

        #endregion

        #region OnTrigger Events

        [GameScriptEvent(GameScriptEvent.OnPhysicsBodyOnTriggerStay2D)]
        public void OnPhysicsBodyTriggerStay2D(Collider2D col)
        {
            if (TagAndLayerMatch(col.gameObject))
            {
                // Stay events repeat while the overlap lasts, so with AppendToTargets the same
                // object is appended again each time.
                ChangeTargets(col.gameObject);
                TriggerGameScriptEvent(GameScriptEvent.OnTargetFoundTriggerStay, new object[] { col });
            }
        }

        #endregion
    }
}
