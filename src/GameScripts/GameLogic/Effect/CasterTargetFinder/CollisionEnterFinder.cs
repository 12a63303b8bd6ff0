/*
 * Handles the physics body's collision-enter event. When the other collider's object passes the
 * tag and layer filter, the collision's game object is stored as a caster target by the configured
 * collection method, and the collision is passed on in a target-found event.
 */
using Assets.Scripts.Attributes;
using Assets.Scripts.Constants;
using Assets.Scripts.GameScripts.GameLogic.PhysicsBody;
using Assets.Scripts.Utility;
using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.Effect.CasterTargetFinder
{
    public class CollisionEnterFinder : NonTriggerFinder
    {
        #region Monobehavior

        private GameObject _target;

        protected override void Initialize()
        {
            
        }

        protected override void Deinitialize()
        {
            
        }

        #endregion

        #region OnCollision Event

        [GameScriptEvent(GameScriptEvent.OnPhysicsBodyCollisionEnter2D)]
        public void CollisionEnter(Collision2D col)
        {
            if (TagAndLayerMatch(col.collider.gameObject))
            {
                // Targets change before the event is raised, so listeners already see the new
                // target.
                ChangeTargets(col.gameObject);
                TriggerGameScriptEvent(GameScriptEvent.OnTargetFoundCollisionEnter, new object[] { col });
            }
        }

        #endregion
    }
}
