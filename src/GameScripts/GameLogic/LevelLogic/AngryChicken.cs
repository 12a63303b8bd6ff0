/*
 * Gives the player character a timed speed boost whenever a stun is reported. A CharacterStunned
 * event with a positive count sets all four movement speeds to 120, sends SetAnimatorLayerWeight
 * with 1 and 1f and starts the fire sound. A coroutine then counts down and restores speeds of 70,
 * weight 0f and silence. A stun that arrives during a boost only refills the countdown, so only
 * one coroutine runs at a time.
 */
using System.Collections;
using Assets.Scripts.Attributes;
using Assets.Scripts.Constants;
using Assets.Scripts.GameScripts.GameLogic.Effect.EffectCaster;
using Assets.Scripts.Managers;
using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.LevelLogic
{
    public class AngryChicken : GameLogic
    {
        public PlayerCharacter PlayerCharacter;
        public float AngryDuration = 5;
        public AudioSource FireSoundSource;

        bool _angrying;
        float _angryCooldown;

        [GameScriptEvent(GameScriptEvent.OnRegisterEffectCasterEvent)]
        public void SetAngry(EffectCaster.EffectCasterEventType eventType, int count)
        {
            if (eventType != EffectCaster.EffectCasterEventType.CharacterStunned)
                return;
            if (count <= 0)
                return;

            // Refilled before the _angrying check, so a repeated stun extends the boost to a full
            // AngryDuration from now instead of starting a second coroutine.
            _angryCooldown = AngryDuration;

            if (_angrying)
                return;

            TriggerGameScriptEvent(GameScriptEvent.SetAnimatorLayerWeight, 1, 1f);
            PlayerCharacter.LeftMidAirMovementSpeed.Value = 120f;
            PlayerCharacter.LeftPlatformMovementSpeed.Value = 120f;
            PlayerCharacter.RightMidAirMovementSpeed.Value = 120f;
            PlayerCharacter.RightPlatformMovementSpeed.Value = 120f;
            _angrying = true;
            FireSoundSource.Play();

            StartCoroutine(UnsetAngry());
        }

        IEnumerator UnsetAngry()
        {
            // The countdown drops only on frames when the game is not paused, and the loop exits
            // once it goes below zero, e.g. after about 5 unpaused seconds with the default
            // duration.
            while (_angryCooldown >= 0f)
            {
                yield return new WaitForSeconds(Time.deltaTime);
                if (!GameManager.GameIsPaused)
                    _angryCooldown -= Time.deltaTime;
            }

            TriggerGameScriptEvent(GameScriptEvent.SetAnimatorLayerWeight, 1, 0f);
            FireSoundSource.Stop();
            PlayerCharacter.LeftMidAirMovementSpeed.Value = 70f;
            PlayerCharacter.LeftPlatformMovementSpeed.Value = 70f;
            PlayerCharacter.RightMidAirMovementSpeed.Value = 70f;
            PlayerCharacter.RightPlatformMovementSpeed.Value = 70f;
            _angrying = false;
        }

        protected override void Initialize()
        {
        }

        protected override void Deinitialize()
        {
        }
    }
}
