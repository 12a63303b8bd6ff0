/*
 * Hands the animator events its GameObject receives to the Animator there: bool and float parameters
 * and layer weights.
 */
using Assets.Scripts.Attributes;
using Assets.Scripts.Constants;
using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.Utility
{
    /// <summary>
    /// RequireComponent makes Unity add an Animator along with this component, so each handler's
    /// GetComponent&lt;Animator&gt;() finds one.
    /// </summary>
    [RequireComponent(typeof(Animator))]
    public class AnimatorBridge : GameLogic
    {
        /// <summary>
        /// The sender passes the parameter name first and the value second, e.g. "Run" then true.
        /// Swapping them makes the call throw ArgumentException, and the dispatcher then skips this
        /// handler.
        /// </summary>
        [GameScriptEvent(GameScriptEvent.SetAnimatorBoolState)]
        public void SetAnimatorBoolState(string parameter, bool value)
        {
            GetComponent<Animator>().SetBool(parameter, value);
        }

        [GameScriptEvent(GameScriptEvent.SetAnimatorFloatState)]
        public void SetAnimatorFloatState(string parameter, float value)
        {
            GetComponent<Animator>().SetFloat(parameter, value);
        }

        /// <summary>
        /// The layer is an index into the Animator's layers, and the weight is normally from 0 to
        /// 1.
        /// </summary>
        [GameScriptEvent(GameScriptEvent.SetAnimatorLayerWeight)]
        public void SetAnimatorLayerWeight(int layer, float weight)
        {
            GetComponent<Animator>().SetLayerWeight(layer, weight);
        }
    }
}
