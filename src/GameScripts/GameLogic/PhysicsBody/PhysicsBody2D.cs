/*
 * Base for 2D physics bodies. On first initialization it caches the object's colliders, split into
 * trigger and non-trigger lists, and caches the Rigidbody2D with rotation frozen. Initialize
 * re-enables every cached collider, and the OnObjectDisabled script event disables them. Unity's
 * collision and trigger callbacks are forwarded as game script events carrying the collision or
 * collider, but only while the body is initialized and not destroyed.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Attributes;
using Assets.Scripts.Constants;
using UnityEngine;

// ReSharper disable once CheckNamespace

namespace Assets.Scripts.GameScripts.GameLogic.PhysicsBody
{
    [RequireComponent(typeof (Rigidbody2D))]
    [RequireComponent(typeof (Collider2D))]
    public abstract class PhysicsBody2D : GameLogic
    {
        [HideInInspector] public List<Collider2D> Colliders;
        public List<Collider2D> NonTriggerColliders;
        public List<Collider2D> TriggerColliders;

        [HideInInspector] public Rigidbody2D Rigidbody;

        protected override void FirstTimeInitialize()
        {
            base.FirstTimeInitialize();
            // Only colliders present at this point are cached, and later Initialize and
            // DisableCollider calls act on this list alone.
            Colliders = GetComponents<Collider2D>().ToList();
            // Every collider lands in exactly one of the two lists, decided by its isTrigger flag
            // at this moment.
            NonTriggerColliders = (from c in Colliders where !c.isTrigger select c).ToList();
            TriggerColliders = (from c in Colliders where c.isTrigger == true select c).ToList();
            Rigidbody = GetComponent<Rigidbody2D>();
            Rigidbody.constraints = RigidbodyConstraints2D.FreezeRotation;
        }

        protected override void Initialize()
        {
            // Undoes DisableCollider and the player's death handler, both of which turn every
            // cached collider off.
            Colliders.ForEach(c => c.enabled = true);
        }

        protected override void Deinitialize()
        {
        }

        [GameScriptEvent(GameScriptEvent.OnObjectDisabled)]
        public void DisableCollider()
        {
            Colliders.ForEach(c => c.enabled = false);
        }

        #region Collider & Trigger Call Backs

        protected void OnCollisionEnter2D(Collision2D coll)
        {
            // Contacts reported before initialization or after destruction are dropped, so
            // handlers only see live bodies. The same guard repeats in every callback below.
            if (Destroyed || !Initialized)
            {
                return;
            }
            TriggerGameScriptEvent(GameScriptEvent.OnPhysicsBodyCollisionEnter2D, coll);
        }

        protected void OnCollisionStay2D(Collision2D coll)
        {
            if (Destroyed || !Initialized)
            {
                return;
            }
            TriggerGameScriptEvent(GameScriptEvent.OnPhysicsBodyOnCollisionStay2D, coll);
        }

        protected void OnCollisionExit2D(Collision2D coll)
        {
            if (Destroyed || !Initialized)
            {
                return;
            }
            TriggerGameScriptEvent(GameScriptEvent.OnPhysicsBodyOnCollisionExit2D, coll);
        }

        protected void OnTriggerEnter2D(Collider2D coll)
        {
            if (Destroyed || !Initialized)
            {
                return;
            }
            TriggerGameScriptEvent(GameScriptEvent.OnPhysicsBodyOnTriggerEnter2D, coll);
        }

        protected void OnTriggerStay2D(Collider2D coll)
        {
            if (Destroyed || !Initialized)
            {
                return;
            }
            TriggerGameScriptEvent(GameScriptEvent.OnPhysicsBodyOnTriggerStay2D, coll);
        }

        protected void OnTriggerExit2D(Collider2D coll)
        {
            if (Destroyed || !Initialized)
            {
                return;
            }
            TriggerGameScriptEvent(GameScriptEvent.OnPhysicsBodyOnTriggerExit2D, coll);
        }

        #endregion
    }
}
