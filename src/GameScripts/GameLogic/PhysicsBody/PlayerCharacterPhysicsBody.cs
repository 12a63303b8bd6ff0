/*
 * Puts the player character's body on its layer with rotation frozen and no gravity. On death it
 * stops the body and disables all its colliders, so the body takes no part in collisions until
 * they are enabled again.
 */
using Assets.Scripts.Constants;
using Assets.Scripts.Constants.LayerConstants;
using UnityEngine;
using Assets.Scripts.Attributes;

namespace Assets.Scripts.GameScripts.GameLogic.PhysicsBody
{
    [AddComponentMenu("GameLogic/PhysicsBody/PlayerCharacterPhysicsBody")]
    public class PlayerCharacterPhysicsBody : NonTriggerBody
    {
        protected override void Deinitialize()
        {
        }

        #region Initialization

        protected override void FirstTimeInitialize()
        {
            base.FirstTimeInitialize();
            gameObject.layer = Assets.Scripts.Constants.LayerConstants.LayerMask.PlayerCharacter;
            Rigidbody.constraints = RigidbodyConstraints2D.FreezeRotation;
            Rigidbody.gravityScale = 0;
        }

        #endregion

        [GameEvent(GameEvent.OnPlayerCharacterDie)]
        public void OnPlayerCharacterDie()
        {
            Rigidbody.velocity = Vector2.zero;
            // PhysicsBody2D.Initialize turns these colliders back on.
            Colliders.ForEach(c => c.enabled = false);
        }
    }
}
