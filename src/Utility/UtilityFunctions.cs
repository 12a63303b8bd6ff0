/*
 * Small helpers shared by game logic: a random roll and the direction between two objects.
 */
using UnityEngine;

namespace Assets.Scripts.Utility
{
    public static class UtilityFunctions
    {
        /// <summary>
        /// True with the given probability, e.g. 0.2 for one roll in five.
        /// </summary>
        public static bool RollChance(float chance)
        {
            return Random.value < chance;
        }

        public static Vector2 GetDirection(GameObject from, GameObject to)
        {
            return ((Vector2)(to.transform.position - from.transform.position)).normalized;
        }
    }
}
