/*
 * Drives a growing downward gravity for the player character. While the character is off a
 * platform, each physics step eases CurrentGravity from BaseGravity toward MaxGravity over
 * Acceleration seconds. The platform enter and leave script events switch that ramp off and on.
 * Activating the effect sends the caster a downward RigidMoveToDirection event at the current
 * gravity.
 */
using System.Collections;
using Assets.Scripts.Attributes;
using Assets.Scripts.Constants;
using Assets.Scripts.GameScripts.GameLogic.LevelLogic;
using Assets.Scripts.Managers;
using Assets.Scripts.Utility;
using Assets.Scripts.Utility.GameValue;

using UnityEngine;


namespace Assets.Scripts.GameScripts.GameLogic.Effect.Effect
{
    [RequireComponent(typeof (GameValue))]
    [AddComponentMenu("GameLogic/Effect/PlayerCharacterGravityEffect")]
    public class PlayerCharacterGravityEffect : Effect
    {
        public GameValue CurrentGravity;

        public GameValue BaseGravity;

        public GameValue MaxGravity;

        public GameValue Acceleration;

       

        /// <summary>
        /// True while the character is off a platform; only the two event handlers below change it.
        /// </summary>
        private bool _accelerate;

        /// <summary>
        /// Seconds elapsed in the current ramp, clamped to the range 0 to Acceleration.
        /// </summary>
        private float _currentAccelerate;

        protected override void Initialize()
        {
            _accelerate = true;
            CurrentGravity.Value = BaseGravity.Value;
            _currentAccelerate = 0;
        }

        protected void FixedUpdate()
        {
            // While the game is paused or the level is not in progress, the ramp freezes without
            // being reset.
            if (GameManager.GameIsPaused || (!GameplayLevelManager.Instance.LevelInProcess))
            {
                return;
            }
            if (_accelerate)
            {
                _currentAccelerate += Time.fixedDeltaTime;
                _currentAccelerate = Mathf.Clamp(_currentAccelerate, 0, Acceleration);
                // Example: with base 2, max 10, Acceleration 1 and 0.25 s elapsed, gravity is 2 +
                // 8 * EaseOut(0.25).
                CurrentGravity.Value = BaseGravity.Value + (MaxGravity.Value-BaseGravity.Value) * Easing.EaseOut(_currentAccelerate / Acceleration, EasingType.Cubic);
            }
            else
            {
                // On a platform only the timer resets. CurrentGravity keeps its last value until
                // leaving the platform restarts the ramp from zero.
                _currentAccelerate = 0;
            }
        }

        [GameScriptEvent(GameScriptEvent.OnPlayerCharacterEnterPlatform)]
        public void OnPlayerCharacterEnterPlatform(Collision2D col,GameObject platform, PlayerCharacter playerCharacter)
        {
            _accelerate = false;
        }

        [GameScriptEvent(GameScriptEvent.OnPlayerCharacterLeavePlatform)]
        public void OnPlayerCharacterLeavePlatform(Collision2D col, GameObject platform, PlayerCharacter playerCharacter)
        {
            _accelerate = true;
        }
        
        protected override IEnumerator ActivateEffectHook()
        {

            EffectTrigger.Caster.TriggerGameScriptEvent(GameScriptEvent.RigidMoveToDirection, new Vector2(0,-1),CurrentGravity.Value);
            yield break;
        }
    }
}
