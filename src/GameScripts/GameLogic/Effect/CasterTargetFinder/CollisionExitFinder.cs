/*
 * Handles the physics body's collision-exit event. A departing object that passes the tag and
 * layer filter is stored as a caster target by the collection method, and a target-found exit
 * event carries the collision on.
 */
using Assets.Scripts.Attributes;
using Assets.Scripts.Constants;
using Assets.Scripts.GameScripts.GameLogic.PhysicsBody;
using Assets.Scripts.Utility;
using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.Effect.CasterTargetFinder
{
    public class CollisionExitFinder : NonTriggerFinder
    {

        #region Monobehavior

        protected override void Initialize()
        {

        }

        protected override void Deinitialize()
        {

        }

        #endregion

        #region OnCollision Event

        [GameScriptEvent(GameScriptEvent.OnPhysicsBodyOnCollisionExit2D)]
        public void CollisionExit(Collision2D col)
        {
            if (TagAndLayerMatch(col.collider.gameObject))
            {
                // The list is updated first, so handlers of the exit event read the new targets.
                ChangeTargets(col.gameObject);
                TriggerGameScriptEvent(GameScriptEvent.OnTargetFoundCollisionExit, new object[] { col });
            }
        }

        #endregion
    }
}
