/*
 * A tunable number on a GameObject. Value is the current value and InitialValue the one
 * ResetToInitialStatus returns to; a GameValueChanger changes Value, and the value reads as a float.
 */
using UnityEngine;

namespace Assets.Scripts.Utility.GameValue
{
    public class GameValue : MonoBehaviour
    {
        public float Value;

        public float InitialValue;

        public void ResetToInitialStatus()
        {
            Value = InitialValue;
        }

        public void ChangeGameValue(GameValueChanger changer)
        {
            Value += changer.Amount;
        }

        public static implicit operator float(GameValue gameValue)
        {
            return gameValue.Value;
        }
    }
}
