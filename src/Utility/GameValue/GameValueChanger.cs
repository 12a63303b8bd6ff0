/*
 * One change to a GameValue: add Amount to it, multiply it by Amount, or set it to Amount.
 */
using UnityEngine;

namespace Assets.Scripts.Utility.GameValue
{
    public class GameValueChanger : MonoBehaviour
    {
        public enum GameValueChangeType
        {
            Add,
            Multiply,
            Set,
        }

        public GameValueChangeType ChangeType;

        public float Amount;
    }
}
