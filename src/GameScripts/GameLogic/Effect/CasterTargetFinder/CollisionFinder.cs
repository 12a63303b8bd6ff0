/*
 * Base for finders that filter contacts by tag and layer name before changing the caster's
 * targets. Null filter lists become empty on first initialization, and the body defaults to the
 * required PhysicsBody2D on the same object.
 */
using System.Collections.Generic;
using Assets.Scripts.GameScripts.GameLogic.PhysicsBody;
using Assets.Scripts.Utility;
using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.Effect.CasterTargetFinder
{
    [RequireComponent(typeof(PhysicsBody2D))]
    public abstract class CollisionFinder : EffectCasterTargetFinder
    {
        public List<string> TargetTags;
        public List<string> TargetLayers;

        public PhysicsBody2D PhysicsBody;

        protected override void FirstTimeInitialize()
        {
            base.FirstTimeInitialize();

            if (TargetTags == null) TargetTags = new List<string>();
            if (TargetLayers == null) TargetLayers = new List<string>();
            if (PhysicsBody == null) PhysicsBody = GetComponent<PhysicsBody2D>();
        }

        protected bool TagAndLayerMatch(GameObject target)
        {
            // An empty list accepts everything. For example, TargetTags ["Player"] with no layers
            // accepts any Player-tagged object on any layer; layers are compared by name.
            return (TargetTags.Count == 0 || TargetTags.Contains(target.tag)) &&
                   (TargetLayers.Count == 0 || TargetLayers.Contains(LayerMask.LayerToName(target.layer)));
        }

    }
}
