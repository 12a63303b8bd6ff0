/*
 * Randomly moves the object each time it is enabled: x is drawn within a band around the screen
 * centre, and y within a band around the object's current height, both scaled by the current
 * screen units.
 */
using UnityEngine;
using Assets.Scripts.Constants;
using Assets.Scripts.Attributes;
using Assets.Scripts.Managers;

namespace Assets.Scripts.GameScripts.GameLogic.LevelLogic
{
    public class RandomShiftPositionOnInitialized : MonoBehaviour {

        /// <summary>
        /// Fractions of the screen width unit, measured from the centre x; negative values reach
        /// left of centre.
        /// </summary>
        public float XScreenPercentageMin;
        public float XScreenPercentageMax;
        public float YScreenPercentageMin;
        public float YScreenPercentageMax;

        private void OnEnable()
        {
            // With the centre at x=0, a width unit of 10 and limits of -0.2 and 0.2, x lands
            // between -2 and 2. Y is offset from the current position, so each re-enable shifts it
            // again from wherever the last one left it.
            this.transform.position = new Vector2(
                Random.Range(ScaleConstant.CenterScreenCoordinate.x + this.XScreenPercentageMin * ScaleConstant.CurrentScreenWidthUnit, ScaleConstant.CenterScreenCoordinate.x + this.XScreenPercentageMax * ScaleConstant.CurrentScreenWidthUnit),
                Random.Range(this.transform.position.y + this.YScreenPercentageMin * ScaleConstant.CurrentScreenHeightUnit, this.transform.position.y + this.YScreenPercentageMax * ScaleConstant.CurrentScreenHeightUnit)
                );
        }
    }
}
