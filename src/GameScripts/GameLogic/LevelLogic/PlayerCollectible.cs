/*
 * Marks a pickup as collected the first time a Player-tagged collider enters its trigger during a
 * level. It plays a sound, spawns a visual effect at its own position and raises a collectible
 * event on both itself and the player.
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
    [RequireComponent(typeof(CollectiblePhysicsBody))]
    public class PlayerCollectible : GameLogic
    {
        /// <summary>
        /// Reset in Initialize; it keeps overlapping player colliders from collecting the same
        /// pickup more than once.
        /// </summary>
        private bool _collected;

        public GameObject CollectEffect;

        public AudioClip CollectSoundEffect;

        protected override void Initialize()
        {
            this._collected = false;
        }

        protected override void Deinitialize()
        {
        }

        /// <summary>
        /// Fires on trigger overlap; nothing happens unless a level is in process.
        /// </summary>
        [GameScriptEvent(GameScriptEvent.OnTargetFoundTriggerEnter)]
        public void OnTargetFoundTriggerEnter(Collider2D colObject)
        {
            if (!GameplayLevelManager.Instance.LevelInProcess)
            {
                return;
            }
            
            // Only colliders tagged "Player" collect, and only while not yet collected.
            if (colObject.gameObject.tag == "Player" && !this._collected)
            {
                this.PlaySoundEffect(CollectSoundEffect);
                
                this._collected = true;
                // The effect is a fresh instance at the pickup's position; this component keeps no
                // reference to it.
                Instantiate(this.CollectEffect, this.transform.position, Quaternion.identity);
                // Both the pickup and the player receive the event, each passing the other object.
                this.TriggerGameScriptEvent(GameScriptEvent.OnPlayerCharacterGetCollectible, colObject.gameObject);
                colObject.gameObject.TriggerGameScriptEvent(GameScriptEvent.OnPlayerCharacterGetCollectible, this.gameObject);
            }
        }
    }
}
