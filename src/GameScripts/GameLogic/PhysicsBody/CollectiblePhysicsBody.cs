/*
 * Sets up a collectible trigger body after the base caching runs: kinematic with no gravity, so
 * physics never moves it, and placed on the Collectable layer.
 */
using Assets.Scripts.Constants;
using Assets.Scripts.Constants.LayerConstants;
using Assets.Scripts.Utility;
using UnityEngine;
using Assets.Scripts.Attributes;

// ReSharper disable once CheckNamespace
namespace Assets.Scripts.GameScripts.GameLogic.PhysicsBody
{
    public class CollectiblePhysicsBody : TriggerBody
    {
        protected override void FirstTimeInitialize()
        {
            base.FirstTimeInitialize();
            Rigidbody.isKinematic = true;
            Rigidbody.gravityScale = 0;
            gameObject.layer = Assets.Scripts.Constants.LayerConstants.LayerMask.Collectable;
        }
    }
}
