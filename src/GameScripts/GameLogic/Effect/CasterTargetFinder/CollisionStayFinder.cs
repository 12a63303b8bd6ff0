/*
 * Handles the physics body's collision-stay event. Each matching contact updates the caster's
 * targets and raises a stay target-found event carrying the collision.
 */
using Assets.Scripts.Attributes;
using Assets.Scripts.Constants;
using Assets.Scripts.GameScripts.GameLogic.PhysicsBody;
using Assets.Scripts.Utility;
using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.Effect.CasterTargetFinder
{
    public class CollisionStayFinder : NonTriggerFinder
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

        [GameScriptEvent(GameScriptEvent.OnPhysicsBodyOnCollisionStay2D)]
        public void CollisionStay(Collision2D col)
        {
            if (TagAndLayerMatch(col.collider.gameObject))
            {
                // Stay events repeat while contact lasts, so with AppendToTargets the same object
                // is added again each time.
                ChangeTargets(col.gameObject);
                TriggerGameScriptEvent(GameScriptEvent.OnTargetFoundCollisionStay, new object[] { col });
            }
        }
    }
}
