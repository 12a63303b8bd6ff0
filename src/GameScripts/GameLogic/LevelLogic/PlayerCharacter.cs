/*
 * Drives the player character: it loads movement and falling tuning from a JSON text asset, tracks
 * which platforms it stands on, and relays physics contacts as paired events to both the touched
 * object and itself. A collision counts as landing only when the contact lies low on the character
 * and high on a platform. The set of platforms underfoot decides when the midair animator flag and
 * the effect caster registrations flip: only on the first platform landed and the last one left.
 * Every contact handler does nothing unless the level manager reports a level in process. Other
 * handlers spawn cached particle prefabs at the foot, the body centre or a given point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Attributes;
using Assets.Scripts.Constants;
using Assets.Scripts.GameScripts.GameLogic.Effect.EffectCaster;
using Assets.Scripts.GameScripts.GameLogic.ParticleEffect;
using Assets.Scripts.GameScripts.GameLogic.PhysicsBody;
using Assets.Scripts.Managers;
using Assets.Scripts.Utility;
using Assets.Scripts.Utility.GameValue;
using SimpleJSON;
using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.LevelLogic
{
    /// <summary>
    /// The physics body is needed because Initialize looks it up, and the bottom-contact test reads
    /// its non-trigger colliders.
    /// </summary>
    [RequireComponent(typeof(PlayerCharacterPhysicsBody))]
    public class PlayerCharacter : GameLogic
    {
        /// <summary>
        /// Key names inside each character's JSON entry; each key fills a left and a right value
        /// alike, except the three falling keys.
        /// </summary>
        private const string InfoPath = "TextAssets/PlayerCharacters";
        private const string MidAirMovementSpeedKey = "MidAirMovementSpeed";
        private const string MidAirMovementTimeKey = "MidAirMovementTime";
        private const string PlatformMovementSpeedKey = "PlatformMovementSpeed";
        private const string PlatformMovementTimeKey = "PlatformMovementTime";
        private const string FallingInitialSpeedKey = "FallingInitialSpeed";
        private const string FallingAccelerationKey = "FallingAcceleration";
        private const string FallingMaxSpeedKey = "FallingMaxSpeed";

        /// <summary>
        /// Anchor for particle spawns at the feet; its full position, z included, is used.
        /// </summary>
        public GameObject FootBasePosition;

        public GameObject BodyCenterPosition;

        public GameConstants.PlayerCharacter CharacterLabel;

        /// <summary>
        /// Left and right values are loaded from the same key, so they only differ if something
        /// changes one side later.
        /// </summary>
        public GameValue LeftMidAirMovementSpeed;

        public GameValue RightMidAirMovementSpeed;

        public GameValue LeftMidAirMovementTime;

        public GameValue RightMidAirMovementTime;

        public GameValue LeftPlatformMovementSpeed;

        public GameValue RightPlatformMovementSpeed;

        public GameValue LeftPlatformMovementTime;

        public GameValue RightPlatformMovementTime;

        public GameValue FallingInitialSpeed;

        public GameValue FallingAcceleration;

        public GameValue FallingMaxSpeed;

        /// <summary>
        /// True from the first valid bottom contact until the underfoot set empties; the stay
        /// handler checks it before relaying platform events.
        /// </summary>
        private bool _onPlatform = false;

        /// <summary>
        /// Platforms currently counted as underfoot. A set, so repeated enter reports for one
        /// platform are counted once.
        /// </summary>
        private readonly HashSet<GameObject> _platformsUnderfoot = new HashSet<GameObject>();

        public float WidthExtraUnits;

        public float LandingParticleMultipler = 1.0f;

        /// <summary>
        /// Assigned in Initialize; ObjectOnContactAtBottom relies on it.
        /// </summary>
        public PlayerCharacterPhysicsBody PlayerCharacterPhysicsBody;

        /// <summary>
        /// Used by the collision stay handler to check whether any CharacterMoving registrations
        /// exist.
        /// </summary>
        private EffectCaster _effectCaster;

        /// <summary>
        /// Must hold a JSON object whose top-level keys match this object's name without the clone
        /// suffix.
        /// </summary>
        public TextAsset JsonTextAsset;
        
        protected override void FirstTimeInitialize()
        {
            // Fetched before the base runs; GetComponent gives null if the object has no
            // EffectCaster, and the stay handler would then fail.
            this._effectCaster = gameObject.GetComponent<EffectCaster>();
            base.FirstTimeInitialize();
            // Tuning is read after base initialization, so base code sees the inspector values
            // rather than the JSON ones.
            this.LoadInfoFromJson();
        }

        /// <summary>
        /// Writes each JSON number to both Value and InitialValue, so the loaded figure becomes the
        /// baseline as well as the current value.
        /// </summary>
        private void LoadInfoFromJson()
        {
            var res = JSON.Parse(this.JsonTextAsset.text);
            // Instantiated copies carry a "(Clone)" suffix, so "Bird(Clone)" looks up the entry
            // "Bird".
            var key = this.gameObject.name.Replace("(Clone)", string.Empty);

            this.LeftMidAirMovementSpeed.Value = res[key][MidAirMovementSpeedKey].AsFloat;
            this.LeftMidAirMovementSpeed.InitialValue = res[key][MidAirMovementSpeedKey].AsFloat;
            this.RightMidAirMovementSpeed.Value = res[key][MidAirMovementSpeedKey].AsFloat;
            this.RightMidAirMovementSpeed.InitialValue = res[key][MidAirMovementSpeedKey].AsFloat;

            this.LeftPlatformMovementSpeed.Value = res[key][PlatformMovementSpeedKey].AsFloat;
            this.LeftPlatformMovementSpeed.InitialValue = res[key][PlatformMovementSpeedKey].AsFloat;
            this.RightPlatformMovementSpeed.Value = res[key][PlatformMovementSpeedKey].AsFloat;
            this.RightPlatformMovementSpeed.InitialValue = res[key][PlatformMovementSpeedKey].AsFloat;

            this.LeftMidAirMovementTime.Value = res[key][MidAirMovementTimeKey].AsFloat;
            this.LeftMidAirMovementTime.InitialValue = res[key][MidAirMovementTimeKey].AsFloat;
            this.RightMidAirMovementTime.Value = res[key][MidAirMovementTimeKey].AsFloat;
            this.RightMidAirMovementTime.InitialValue = res[key][MidAirMovementTimeKey].AsFloat;

            this.LeftPlatformMovementTime.Value = res[key][PlatformMovementTimeKey].AsFloat;
            this.LeftPlatformMovementTime.InitialValue = res[key][PlatformMovementTimeKey].AsFloat;
            this.RightPlatformMovementTime.Value = res[key][PlatformMovementTimeKey].AsFloat;
            this.RightPlatformMovementTime.InitialValue = res[key][PlatformMovementTimeKey].AsFloat;

            this.FallingInitialSpeed.Value = res[key][FallingInitialSpeedKey].AsFloat;
            this.FallingInitialSpeed.InitialValue = res[key][FallingInitialSpeedKey].AsFloat;

            this.FallingAcceleration.Value = res[key][FallingAccelerationKey].AsFloat;
            this.FallingAcceleration.InitialValue = res[key][FallingAccelerationKey].AsFloat;

            this.FallingMaxSpeed.Value = res[key][FallingMaxSpeedKey].AsFloat;
            this.FallingMaxSpeed.InitialValue = res[key][FallingMaxSpeedKey].AsFloat;
        }

        /// <summary>
        /// Clears contact state each time Initialize runs, so the character starts midair with no
        /// platforms recorded.
        /// </summary>
        protected override void Initialize()
        {
            this._onPlatform = false;
            this._platformsUnderfoot.Clear();
            this.PlayerCharacterPhysicsBody = this.GetComponent<PlayerCharacterPhysicsBody>();
        }

        protected override void Deinitialize()
        {
        }

        /// <summary>
        /// Puts the character in the midair state, the state that the first platform landing
        /// undoes, then raises the global introduction event.
        /// </summary>
        public void OnPlayerCharacterIntroduced()
        {
            this.TriggerGameScriptEvent(GameScriptEvent.SetAnimatorBoolState, "Midair", true);
            this.TriggerGameScriptEvent(GameScriptEvent.RegisterEffectCasterEvent,
                EffectCaster.EffectCasterEventType.CharacterInMidAir);
            this.TriggerGameEvent(GameEvent.OnPlayerCharacterIntroduced);
        }

        public void OnPlayerCharacterDieAnimationFinished()
        {
            this.TriggerGameEvent(GameEvent.OnPlayerCharacterDieAnimationFinished);
        }

        /// <summary>
        /// Passes the same force and time to both the left and right rigid push channels, so
        /// slipperiness is symmetric.
        /// </summary>
        [GameScriptEvent(GameScriptEvent.ChangeCharacterSlipperiness)]
        public void ChangeCharacterSlipperiness(float force, float time)
        {
            this.TriggerGameScriptEvent(GameScriptEvent.ChangeRigidPushLeftForceAndTime, force, time);
            this.TriggerGameScriptEvent(GameScriptEvent.ChangeRigidPushRightForceAndTime, force, time);
        }

        /// <summary>
        /// Reverts both push channels to their original values; it pairs with
        /// ChangeCharacterSlipperiness.
        /// </summary>
        [GameScriptEvent(GameScriptEvent.ReturnCharacterToOriginalSlipperiness)]
        public void ReturnCharacterToOriginalSlipperiness()
        {
            this.TriggerGameScriptEvent(GameScriptEvent.ChangeRigidPushLeftForceAndTimeToOriginal);
            this.TriggerGameScriptEvent(GameScriptEvent.ChangeRigidPushRightForceAndTimeToOriginal);
        }

        /// <summary>
        /// Handles solid collisions with platforms and falling objects; trigger overlaps go to the
        /// trigger handlers below.
        /// </summary>
        [GameScriptEvent(GameScriptEvent.OnTargetFoundCollisionEnter)]
        public void OnTargetFoundCollisionEnter(Collision2D col)
        {
            if (!GameplayLevelManager.Instance.LevelInProcess)
            {
                return;
            }

            // A platform hit from the side or from below fails ObjectOnContactAtBottom and is
            // ignored here entirely.
            if (col.gameObject.tag == "Platform" && this.ObjectOnContactAtBottom(col))
            {
                // The platform is notified first, then this object; each receives the collision,
                // the other object and this component.
                col.gameObject.TriggerGameScriptEvent(GameScriptEvent.OnPlayerCharacterEnterPlatform, col, this.gameObject, this);
                this.TriggerGameScriptEvent(GameScriptEvent.OnPlayerCharacterEnterPlatform, col, col.gameObject, this);

                // Set before the duplicate check, so a repeated enter still leaves the character
                // marked as on a platform.
                this._onPlatform = true;
                // Add is false when the platform is already recorded, and a count above one means
                // another platform was already underfoot. Landing on A (count 1) switches state;
                // touching B while on A (count 2) returns early, so CharacterOnPlatform is not
                // registered twice.
                if (!this._platformsUnderfoot.Add(col.gameObject) || this._platformsUnderfoot.Count > 1)
                {
                    return;
                }

                this.TriggerGameScriptEvent(GameScriptEvent.UnregisterEffectCasterEvent,
                    EffectCaster.EffectCasterEventType.CharacterInMidAir);
                this.TriggerGameScriptEvent(GameScriptEvent.RegisterEffectCasterEvent,
                    EffectCaster.EffectCasterEventType.CharacterOnPlatform);
                this.TriggerGameScriptEvent(GameScriptEvent.SetAnimatorBoolState, "Midair", false);
            }

            else if (col.gameObject.tag == "FallingObject")
            {
                // The falling object receives this game object, while this object receives the
                // whole collision.
                col.gameObject.TriggerGameScriptEvent(GameScriptEvent.OnPlayerCharacterEnterFallingObjectCollision, this.gameObject);
                this.TriggerGameScriptEvent(GameScriptEvent.OnPlayerCharacterEnterFallingObjectCollision, col);
            }
        }

        /// <summary>
        /// Only platforms recorded by the enter handler take part; other exits fall through without
        /// effect.
        /// </summary>
        [GameScriptEvent(GameScriptEvent.OnTargetFoundCollisionExit)]
        public void OnTargetFoundCollisionExit(Collision2D col)
        {
            if (!GameplayLevelManager.Instance.LevelInProcess)
            {
                return;
            }

            // Remove returns false for objects never recorded, such as platforms that failed the
            // bottom test, so their exits send no leave events.
            if (this._platformsUnderfoot.Remove(col.gameObject))
            {
                col.gameObject.TriggerGameScriptEvent(GameScriptEvent.OnPlayerCharacterLeavePlatform, col, this.gameObject, this);
                this.TriggerGameScriptEvent(GameScriptEvent.OnPlayerCharacterLeavePlatform, col, col.gameObject, this);
                // On A and B, leaving A leaves the count at 1 and the character stays grounded;
                // leaving B then empties the set and switches to midair.
                if (this._platformsUnderfoot.Count > 0)
                {
                    return;
                }

                this._onPlatform = false;
                // Midair is registered before CharacterOnPlatform is unregistered, the reverse of
                // the order used when landing.
                this.TriggerGameScriptEvent(GameScriptEvent.SetAnimatorBoolState, "Midair", true);
                this.TriggerGameScriptEvent(GameScriptEvent.RegisterEffectCasterEvent,
                    EffectCaster.EffectCasterEventType.CharacterInMidAir);
                this.TriggerGameScriptEvent(GameScriptEvent.UnregisterEffectCasterEvent,
                    EffectCaster.EffectCasterEventType.CharacterOnPlatform);
            }
        }

        [GameScriptEvent(GameScriptEvent.OnTargetFoundCollisionStay)]
        public void OnTargetFoundCollisionStay(Collision2D col)
        {
            if (!GameplayLevelManager.Instance.LevelInProcess)
            {
                return;
            }
            
            // This matches any Platform-tagged contact while _onPlatform is true, even a platform
            // not in the underfoot set, such as one touched at the side.
            if (this._onPlatform && col.gameObject.tag == "Platform")
            {
                // The platform hears about movement only while the effect caster holds at least
                // one CharacterMoving registration.
                if (this._effectCaster.EffectCasterEventCount(EffectCaster.EffectCasterEventType.CharacterMoving) > 0)
                {
                    col.gameObject.TriggerGameScriptEvent(GameScriptEvent.OnPlayerCharacterMoveOnPlatform, this.gameObject, this);
                }

                // The stay event goes out whether or not the character is moving.
                col.gameObject.TriggerGameScriptEvent(GameScriptEvent.OnPlayerCharacterStayOnPlatform, col, this.gameObject, this);
                this.TriggerGameScriptEvent(GameScriptEvent.OnPlayerCharacterStayOnPlatform, col, col.gameObject, this);
            }
        }

        /// <summary>
        /// Only trigger colliders on platforms count here; solid platform colliders are handled by
        /// the collision handlers.
        /// </summary>
        [GameScriptEvent(GameScriptEvent.OnTargetFoundTriggerEnter)]
        public void OnTargetFoundTriggerEnter(Collider2D col)
        {
            if (!GameplayLevelManager.Instance.LevelInProcess)
            {
                return;
            }

            if (col.gameObject.tag == "Platform" && col.isTrigger)
            {
                col.gameObject.TriggerGameScriptEvent(GameScriptEvent.OnPlayerCharacterEnterPlatformTrigger, this.gameObject, this);
                this.TriggerGameScriptEvent(GameScriptEvent.OnPlayerCharacterEnterPlatformTrigger, col.gameObject, this);
            }

            else if (col.gameObject.tag == "FallingObject")
            {
                col.gameObject.TriggerGameScriptEvent(GameScriptEvent.OnPlayerCharacterEnterFallingObjectTrigger, this.gameObject);
                this.TriggerGameScriptEvent(GameScriptEvent.OnPlayerCharacterEnterFallingObjectTrigger, col.gameObject);
            }   
        }

        /// <summary>
        /// Unlike the collision exit handler, this keeps no underfoot state and only relays the
        /// leave event.
        /// </summary>
        [GameScriptEvent(GameScriptEvent.OnTargetFoundTriggerLeave)]
        public void OnTargetFoundTriggerLeave(Collider2D col)
        {
            if (!GameplayLevelManager.Instance.LevelInProcess)
            {
                return;
            }

            if (col.gameObject.tag == "Platform" && col.isTrigger)
            {
                col.gameObject.TriggerGameScriptEvent(GameScriptEvent.OnPlayerCharacterLeavePlatformTrigger, this.gameObject, this);
                this.TriggerGameScriptEvent(GameScriptEvent.OnPlayerCharacterLeavePlatformTrigger, col.gameObject, this);
            }
        }

        /// <summary>
        /// Relays the stay event to both sides for as long as a platform trigger overlap is
        /// reported.
        /// </summary>
        [GameScriptEvent(GameScriptEvent.OnTargetFoundTriggerStay)]
        public void OnTargetFoundTriggerStay(Collider2D col)
        {
            if (!GameplayLevelManager.Instance.LevelInProcess)
            {
                return;
            }

            if (col.gameObject.tag == "Platform" && col.isTrigger)
            {
                col.gameObject.TriggerGameScriptEvent(GameScriptEvent.OnPlayerCharacterStayOnPlatformTrigger, this.gameObject, this);
                this.TriggerGameScriptEvent(GameScriptEvent.OnPlayerCharacterStayOnPlatformTrigger, col.gameObject, this);
            }
        }

        /// <summary>
        /// True when some contact point is at or below the centre of any of the character's
        /// non-trigger colliders, and some contact point, possibly another one, is at or above the
        /// centre of the other object's first Collider2D. With the character centre at y=2 and the
        /// platform centre at y=0, a contact at y=0.5 passes both tests; a side hit at y=2.5 fails
        /// the first.
        /// </summary>
        private bool ObjectOnContactAtBottom(Collision2D col)
        {
            return col.contacts.Any(c => PlayerCharacterPhysicsBody.NonTriggerColliders.Any(coll => c.point.y <= coll.bounds.center.y)) && col.contacts.Any(c => c.point.y >= col.gameObject.GetComponent<Collider2D>().bounds.center.y);
        }

        /// <summary>
        /// Plays the cached prefab for the effect at the foot anchor, passing emission and time to
        /// Play in the spawn callback.
        /// </summary>
        [GameScriptEvent(GameScriptEvent.SpawnParticleEffectAtCharacterFoot)]
        public void SpawnParticleEffectAtCharacterFoot(GameplayCharacterParticleSystemManager.CharacterParticleEffect particleEffect, float emission, float time)
        {
            GameplayCharacterParticleSystemManager.Instance.ParticleCache[particleEffect].SpawnPrefab(this.FootBasePosition.transform.position, o => o.GetComponent<ParticleEffect.ParticleEffect>().Play(emission, time));
        }

        [GameScriptEvent(GameScriptEvent.SpawnParticleEffectAtCharacterFootWithColor)]
        public void SpawnParticleEffectAtCharacterFootWithColor(GameplayCharacterParticleSystemManager.CharacterParticleEffect particleEffect, float emission, float time, Color color)
        {
            // The foot position is flattened to z=0 here, unlike the plain foot spawn above.
            GameplayCharacterParticleSystemManager.Instance.ParticleCache[particleEffect].SpawnPrefab(new Vector3(this.FootBasePosition.transform.position.x, this.FootBasePosition.transform.position.y, 0), o =>
            {
                var par = o.GetComponent<ParticleEffect.ParticleEffect>();
                // The colour is applied only when the effect has a particle system; Play runs
                // either way.
                if (par.ParticleSystem != null)
                {
                    par.ParticleSystem.startColor = color;
                }
                par.Play(emission, time);
            });
        }

        /// <summary>
        /// Same as the foot spawn, but anchored at the body centre with z set to 0.
        /// </summary>
        [GameScriptEvent(GameScriptEvent.SpawnParticleEffectAtCharacterCenter)]
        public void SpawnParticleEffectAtCharacterCenter(GameplayCharacterParticleSystemManager.CharacterParticleEffect particleEffect, float emission, float time)
        {
            GameplayCharacterParticleSystemManager.Instance.ParticleCache[particleEffect].SpawnPrefab(new Vector3(this.BodyCenterPosition.transform.position.x, this.BodyCenterPosition.transform.position.y, 0), o => o.GetComponent<ParticleEffect.ParticleEffect>().Play(emission, time));
        }

        /// <summary>
        /// Spawns at an arbitrary 2D point supplied by the caller, such as a contact point.
        /// </summary>
        [GameScriptEvent(GameScriptEvent.SpawnParticleEffectAtPoint)]
        public void SpawnParticleEffectAtPoint(Vector2 point, GameplayCharacterParticleSystemManager.CharacterParticleEffect particleEffect, float emission, float time)
        {
            GameplayCharacterParticleSystemManager.Instance.ParticleCache[particleEffect].SpawnPrefab(new Vector3(point.x, point.y, 0), o => o.GetComponent<ParticleEffect.ParticleEffect>().Play(emission, time));
        }

        public void PlaySingleAudioClip(AudioClip clip)
        {
            // The clip plays at the main camera's position rather than at the character.
            AudioSource.PlayClipAtPoint(clip, Camera.main.transform.position);
        }

        /// <summary>
        /// On death the renderer moves to a named sorting layer, changing its draw order against
        /// other sprites.
        /// </summary>
        [GameEvent(GameEvent.OnPlayerCharacterDie)]
        public void OnPlayerCharacterDie()
        {
            this.GetComponent<Renderer>().sortingLayerName = "PlayerCharacterAfterDie";
        }
    }
}
