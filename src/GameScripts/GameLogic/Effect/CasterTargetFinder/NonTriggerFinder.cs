/*
 * Collision-based finder base that also requires a NonTriggerBody component on the same object.
 */
using Assets.Scripts.GameScripts.GameLogic.PhysicsBody;
using Assets.Scripts.Utility;
using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.Effect.CasterTargetFinder
{
    [RequireComponent(typeof(NonTriggerBody))]
    public abstract class NonTriggerFinder : CollisionFinder
    {

    }
}
