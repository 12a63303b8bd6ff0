/*
 * Wraps an optional ParticleSystem, Renderer and Animator on the same object so the effect follows
 * the game's state. The original emission rate and lifetime are captured once. Play scales them
 * for a single use, and Initialize restores them before the next use. Pause toggles freeze and
 * resume both the particles and the animation, and the player's death stops them unless
 * ContinueOnGameFinished is set.
 */
using Assets.Scripts.Constants;
using Assets.Scripts.Constants.LayerConstants;
using Assets.Scripts.Utility;
using UnityEngine;
using Assets.Scripts.Attributes;

namespace Assets.Scripts.GameScripts.GameLogic.ParticleEffect
{
    public class ParticleEffect : GameLogic
    {
        public ParticleSystem ParticleSystem;
        public Renderer Renderer;
        public Animator Animator;
        public bool UseLifeTime;
        public float LifeTime;
        public bool ContinueOnGameFinished;
        private float _originalEmission;
        private float _originalTime;

        protected override void FirstTimeInitialize()
        {
            // Any of the three components may be missing, and every later use checks for null
            // first.
            ParticleSystem = GetComponent<ParticleSystem>();
            Renderer = GetComponent<Renderer>();
            Animator = GetComponent<Animator>();
            if (ParticleSystem != null)
            {
                // These values are captured only here, so they are what Initialize restores each
                // time.
                _originalEmission = ParticleSystem.emissionRate;
                _originalTime = ParticleSystem.startLifetime;
            }
            if (Renderer != null)
            {
                Renderer.sortingLayerName = SortingLayerConstants.SortingLayerNames.Particles;
            }
        }

        protected override void Initialize()
        {
            if (ParticleSystem != null)
            {
                ParticleSystem.emissionRate = _originalEmission;
                ParticleSystem.startLifetime = _originalTime;
            }
            if (Animator != null)
            {
                Animator.speed = 1;
            }
        }

        protected override void Deinitialize()
        {
        }

        public void Play(float emission, float time)
        {
            if (ParticleSystem != null)
            {
                // Play multiplies the current values, so calling it twice without Initialize
                // compounds them: an emission of 10 played with 2, then with 2 again, becomes 40.
                ParticleSystem.emissionRate *= emission;
                ParticleSystem.startLifetime *= time;
                ParticleSystem.Play();
            }

            if (UseLifeTime)
            {
                // LifeTime is passed to DespawnGameObject only when UseLifeTime is set.
                gameObject.DespawnGameObject(LifeTime);
            }
        }

        [GameEvent(GameEvent.OnGamePauseToogled)]
        public void OnGamePauseToogled(bool paused)
        {
            if (paused)
            {
                if (ParticleSystem != null)
                {
                    ParticleSystem.Pause();
                }
                if (Animator != null)
                {
                    Animator.speed = 0;
                }
            }
            else
            {
                if (ParticleSystem != null)
                {
                    ParticleSystem.Play();
                }
                if (Animator != null)
                {
                    Animator.speed = 1;
                }
            }
        }

        [GameEvent(GameEvent.OnPlayerCharacterDie)]
        public void OnPlayerCharacterDie()
        {
            // Effects marked ContinueOnGameFinished keep playing after the player dies.
            if (ContinueOnGameFinished)
            {
                return;
            }
            if (ParticleSystem != null)
            {
                // Stop ends emission, and Pause then freezes the particles that are still alive in
                // place.
                ParticleSystem.Stop();
                ParticleSystem.Pause();
            }
            if (Animator != null)
            {
                Animator.speed = 0;
            }
        }
    }
}
