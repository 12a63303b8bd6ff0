/*
 * One change to a GameValue: Amount is added to it.
 */
using UnityEngine;

namespace Assets.Scripts.Utility.GameValue
{
    public class GameValueChanger : MonoBehaviour
    {
        public float Amount;
    }
}
