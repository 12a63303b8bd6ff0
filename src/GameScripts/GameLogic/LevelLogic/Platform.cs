/*
 * Gives a platform its landing and movement feedback. When a player character lands, it plays the
 * landing sound and can spawn tinted landing dust at the character's feet. While the character
 * moves, it can spawn moving dust, rate-limited by a timer that Update advances each frame. Both
 * dust amounts are scaled by the character's LandingParticleMultipler.
 */
using Assets.Scripts.Attributes;
using Assets.Scripts.Constants;
using Assets.Scripts.GameScripts.GameLogic.PhysicsBody;
using Assets.Scripts.Managers;
using Assets.Scripts.Utility;
using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.LevelLogic
{
    [RequireComponent(typeof(SpriteRenderer))]
    [RequireComponent(typeof(PlatformPhysicsBody))]
    public class Platform : GameLogic {
        public bool CoinSpawnable;
        public bool UseLandingParticle;
        public float LandingParticleEmission;
        public float LandingParticleTime;
        public bool UseMovingParticle;
        public float MovingParticleEmission;
        public float MovingParticleTime;
        public float MovingParticleCoolDown;
        public Color ParticleColor;
        public AudioClip PlatformLandingSound;

        /// <summary>
        /// Seconds since the last moving dust; it keeps growing while nobody moves, so the first
        /// move after a pause emits at once.
        /// </summary>
        private float _movingParticleCoolDownTimer = 0;

        [GameScriptEvent(GameScriptEvent.OnPlayerCharacterEnterPlatform)]
        public void OnPlayerCharacterEnterPlatform(Collision2D col, GameObject obj, PlayerCharacter playerCharacter)
        {
            PlaySoundEffect(PlatformLandingSound);

            if (UseLandingParticle)
            {
                obj.TriggerGameScriptEvent(
                    GameScriptEvent.SpawnParticleEffectAtCharacterFootWithColor,
                    GameplayCharacterParticleSystemManager.CharacterParticleEffect.LandingDust,
                    LandingParticleEmission*playerCharacter.LandingParticleMultipler,
                    LandingParticleTime,
                    ParticleColor);
            }
        }

        [GameScriptEvent(GameScriptEvent.OnPlayerCharacterMoveOnPlatform)]
        public void OnPlayerCharacterMoveOnPlatform(GameObject obj, PlayerCharacter playerCharacter)
        {
            // Strict comparison: with MovingParticleCoolDown 0.5 at 60 frames per second (about
            // 0.0167 s each), dust comes at most about every 31 frames.
            if (UseMovingParticle && _movingParticleCoolDownTimer > MovingParticleCoolDown)
            {
                _movingParticleCoolDownTimer = 0;
                obj.TriggerGameScriptEvent(
                    GameScriptEvent.SpawnParticleEffectAtCharacterFootWithColor,
                    GameplayCharacterParticleSystemManager.CharacterParticleEffect.MovingDust,
                    MovingParticleEmission*playerCharacter.LandingParticleMultipler,
                    MovingParticleTime,
                    ParticleColor);
            }
        }

        /// <summary>
        /// Subclasses that override this must call it, or the cooldown timer stops advancing and
        /// moving dust stops after its first emission.
        /// </summary>
        protected virtual void Update()
        {
            _movingParticleCoolDownTimer += Time.deltaTime;
        }

        protected override void Initialize()
        {
        }

        protected override void Deinitialize()
        {
        }
    }
}
