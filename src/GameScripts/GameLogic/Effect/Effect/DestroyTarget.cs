/*
 * Effect that despawns every selected object with zero delay. AddComponentMenu lists it under
 * GameLogic/Effect in the editor's Add Component menu.
 */
using Assets.Scripts.GameScripts.GameLogic.PhysicsBody;
using Assets.Scripts.Managers;
using Assets.Scripts.Utility;
using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.Effect.Effect
{
    [AddComponentMenu("GameLogic/Effect/DestroyTarget")]
    public class DestroyTarget : ApplyToTargetsEffect
    {
        protected override void Initialize()
        {

        }

        protected override void ApplyToTarget(GameObject target)
        {
            target.DespawnGameObject(0f);
        }
    }
}
