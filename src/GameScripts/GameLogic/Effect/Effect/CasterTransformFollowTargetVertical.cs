/*
 * Each physics step, eases the main camera's height toward the player character's, leaving x and z
 * alone. It does nothing while there is no manager, no level in process, or no player. The Lerp
 * fraction is the step time times Damping times the vertical gap.
 */
using System;
using Assets.Scripts.Managers;
using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.Effect.Effect
{
    public class CasterTransformFollowTargetVertical : MonoBehaviour
    {
        [Range(0f, Single.MaxValue)]
        public float Damping = 5f;

        protected virtual void FixedUpdate()
        {
            if (GameplayLevelManager.Instance == null  ||
                !GameplayLevelManager.Instance.LevelInProcess  ||
                GameplayLevelManager.Instance.PlayerCharacterGameObject == null) return;

            var distance = Math.Abs(GameplayLevelManager.Instance.PlayerCharacterGameObject.transform.position.y -
                                    UnityEngine.Camera.main.transform.position.y);
            // At a 0.02 s step with Damping 5, a gap of 2 gives a fraction of 0.2, so the camera
            // moves 0.4 units. Gaps of 10 or more reach 1, where Lerp clamps and the camera snaps.
            var targetWorldPosition = Vector3.Lerp(UnityEngine.Camera.main.transform.position,
                new Vector3(UnityEngine.Camera.main.transform.position.x,
                    GameplayLevelManager.Instance.PlayerCharacterGameObject.transform.position.y,
                    UnityEngine.Camera.main.transform.position.z),
                Time.fixedDeltaTime*Damping * distance);
            UnityEngine.Camera.main.transform.position = targetWorldPosition;
        }
    }
}
