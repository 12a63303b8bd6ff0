/*
 * Moves two wall objects horizontally to 5% and 95% of the main camera's viewport width, so they
 * sit just inside the visible edges on any screen width. Only x changes; each wall keeps its own y
 * and z.
 */
using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.CameraLogic
{
    public class CameraInvisibleWallAdjust : GameLogic
    {
        public GameObject LeftInvisibleWall;
        public GameObject RightInvisibleWall;

        protected override void Initialize()
        {
            LeftInvisibleWall.transform.position = new Vector3
            {
                x = UnityEngine.Camera.main.ViewportToWorldPoint(new Vector3(0.05f, 0)).x,
                y = LeftInvisibleWall.transform.position.y,
                z = LeftInvisibleWall.transform.position.z,
            };

            RightInvisibleWall.transform.position = new Vector3
            {
                x = UnityEngine.Camera.main.ViewportToWorldPoint(new Vector3(0.95f, 0)).x,
                y = RightInvisibleWall.transform.position.y,
                z = RightInvisibleWall.transform.position.z,
            };
        }

        /// <summary>
        /// Nothing to undo, since the walls stay where Initialize put them.
        /// </summary>
        protected override void Deinitialize()
        {
            
        }
    }
}
