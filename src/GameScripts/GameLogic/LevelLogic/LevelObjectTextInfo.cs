/*
 * Plain data component with no behaviour, holding a char ObjectType, a screen-width percentage, a
 * pool size and a PrefabFactory.
 */
using Assets.Scripts.GameScripts.GameLogic.Utility;
using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.LevelLogic
{
    public class LevelObjectTextInfo : MonoBehaviour
    {
        public char ObjectType;
        public float ScreenWidthPercentage;
        public int PoolAmount;
        public PrefabFactory PrefabFactory;
    }
}
