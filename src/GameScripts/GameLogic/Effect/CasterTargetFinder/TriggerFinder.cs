/*
 * Collision-based finder base that also requires a TriggerBody component on the same object.
 */
using Assets.Scripts.GameScripts.GameLogic.PhysicsBody;
using Assets.Scripts.Utility;
using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.Effect.CasterTargetFinder
{
    [RequireComponent(typeof(TriggerBody))]
    public abstract class TriggerFinder : CollisionFinder
    {

    }
}
