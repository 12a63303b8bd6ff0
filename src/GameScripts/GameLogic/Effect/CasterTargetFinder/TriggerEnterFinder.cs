/*
 * Handles the physics body's trigger-enter event. A collider whose game object passes the tag and
 * layer filter becomes a caster target, and a trigger-enter target-found event then carries the
 * collider on.
 */
using Assets.Scripts.Attributes;
using Assets.Scripts.Constants;
using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.Effect.CasterTargetFinder
{
    public class TriggerEnterFinder : CollisionFinder
    {
        #region Monobehavior

        protected override void Initialize()
        {
            
        }

        protected override void Deinitialize()
        {
            
        }

        #endregion

        #region OnTriiger Event

        [GameScriptEvent(GameScriptEvent.OnPhysicsBodyOnTriggerEnter2D)]
        public void OnPhysicsBodyTriggerEnter2D(Collider2D col)
        {
            if (TagAndLayerMatch(col.gameObject))
            {
                ChangeTargets(col.gameObject);
                TriggerGameScriptEvent(GameScriptEvent.OnTargetFoundTriggerEnter, new object[] { col });
            }
        }

        #endregion
    }
}
