/*
 * Sets up a falling object's body as dynamic but with zero gravity, so it moves only from velocity
 * or forces applied to it, and places it on the FallingObject layer.
 */
using Assets.Scripts.Constants.LayerConstants;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace Assets.Scripts.GameScripts.GameLogic.PhysicsBody
{
    [AddComponentMenu("GameLogic/PhysicsBody/FallingObjectPhysicsBody")]
    public class FallingObjectPhysicsBody : TriggerBody
    {
        protected override void FirstTimeInitialize()
        {
            base.FirstTimeInitialize();
            gameObject.layer = Assets.Scripts.Constants.LayerConstants.LayerMask.FallingObject;
            Rigidbody.isKinematic = false;
            Rigidbody.gravityScale = 0;
        }
    }
}
