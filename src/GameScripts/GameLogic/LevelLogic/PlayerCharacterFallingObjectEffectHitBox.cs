/*
 * Spawns one particle effect at the first contact point of the first collision, then disables an
 * optional collider so it does not play again.
 */
using System.Linq;
using Assets.Scripts.Constants;
using Assets.Scripts.GameScripts.GameLogic.ParticleEffect;
using Assets.Scripts.Managers;
using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.LevelLogic
{
    public class PlayerCharacterFallingObjectEffectHitBox : GameLogic
    {
        public GameplayCharacterParticleSystemManager.CharacterParticleEffect Particle;
        public float Emission;
        public float Time;

        /// <summary>
        /// Latches after the first collision and is never reset in the shown code, so the effect
        /// plays once per instance.
        /// </summary>
        private bool _played = false;


        public Collider2D Collider2D;

        protected override void Initialize()
        {
        }

        protected override void Deinitialize()
        {
        }

        protected void OnCollisionEnter2D(Collision2D coll)
        {
            if (this._played)
            {
                return;
            }

            // The collider is optional; when it is set, disabling it stops further physics contact
            // as well as replays.
            if (this.Collider2D != null)
            {
                this.Collider2D.enabled = false;
            }

            this._played = true;
            // The first contact point of the collision sets the spawn position, and the returned
            // instance is played right away with the configured emission and time.
            GameplayCharacterParticleSystemManager.Instance.ParticleCache[this.Particle]
                .SpawnPrefab(coll.contacts.First().point).GetComponent<ParticleEffect.ParticleEffect>()
                .Play(this.Emission, this.Time);
        }
    }
}
