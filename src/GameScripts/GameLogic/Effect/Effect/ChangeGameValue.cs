/*
 * Effect that, when activated, applies the attached GameValueChanger to the chosen GameValue in
 * one step. Neither field is assigned in this class, so both must be set on the component.
 */
using System.Collections;
using Assets.Scripts.GameScripts.GameLogic.Effect.EffectTrigger;
using Assets.Scripts.Utility;
using Assets.Scripts.Utility.GameValue;
using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.Effect.Effect
{
    [RequireComponent(typeof(GameValueChanger))]
    public class ChangeGameValue : Effect
    {
        public GameValue TargetedGameValue;
        public GameValueChanger GameValueChanger;

        protected override void Initialize()
        {

        }

        protected override IEnumerator ActivateEffectHook()
        {
            TargetedGameValue.ChangeGameValue(GameValueChanger);
            
            yield break;
        }
    }
}
