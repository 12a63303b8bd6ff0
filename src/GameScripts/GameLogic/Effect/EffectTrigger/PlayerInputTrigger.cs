/*
 * Trigger that polls its PlayerInput list every frame and attempts activation when any input
 * reports detection.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.GameScripts.GameLogic.PlayerInput;
using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.Effect.EffectTrigger
{
    [AddComponentMenu("EffectTrigger/EffectTrigger")]
    public class PlayerInputTrigger : EffectTrigger
    {
        public List<PlayerInput.PlayerInput> PlayerInputs;


        protected override void Update()
        {
            base.Update();
            // Any stops at the first detecting input; an empty list never activates.
            if (PlayerInputs.Any(input => input.Detect()))
            {
                Activate();
            }
        }
    }
}
