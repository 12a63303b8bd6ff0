/*
 * Makes a platform kinematic with no gravity, so collisions never move it, and places it on the
 * Platform layer after the base setup.
 */
using UnityEngine;
using Assets.Scripts.Constants.LayerConstants;

namespace Assets.Scripts.GameScripts.GameLogic.PhysicsBody
{
    [AddComponentMenu("GameLogic/PhysicsBody/PlatformPhysicsBody")]
    public class PlatformPhysicsBody : NonTriggerBody
    {
        protected override void FirstTimeInitialize()
        {
            base.FirstTimeInitialize();
            Rigidbody.isKinematic = true;
            Rigidbody.gravityScale = 0;
            gameObject.layer = Assets.Scripts.Constants.LayerConstants.LayerMask.Platform;
        }
    }
}
