/*
 * Condition that passes when the caster lies to the right of the visible left boundary plus
 * ExtraUnit.
 */
using Assets.Scripts.Constants;
using Assets.Scripts.GameScripts.GameLogic.Effect.Effect;
using Assets.Scripts.GameScripts.GameLogic.Effect.Effect.EffectActivateCondition;
using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.Effect.EffectTrigger.TriggerCondition
{
    [AddComponentMenu("GameLogic/EffectTriggerCondition/CasterWithinScreenVisibleLeftBoundry")]
    public class CasterWithinScreenVisibleLeftBoundry : EffectTriggerCondition
    {
        public float ExtraUnit;
        protected override void Deinitialize()
        {

        }

        public override bool CanTrigger()
        {
            var renderer = EffectTrigger.Caster.GetComponent<Renderer>();
            if (renderer != null)
            {
                // With a Renderer, the left edge of its bounds must clear the boundary, so the
                // whole sprite is inside. Example: center 5, extent 1, boundary 2 and ExtraUnit 1
                // give 4 > 3, so it passes.
                return renderer.bounds.center.x - renderer.bounds.extents.x >
                       ScaleConstant.LeftVisableBoundryXCoordinate + ExtraUnit;
            }
            // Without a Renderer, the caster's transform position is compared instead.
            return EffectTrigger.Caster.transform.position.x >
                       ScaleConstant.LeftVisableBoundryXCoordinate + ExtraUnit;
           
        }
    }
}
