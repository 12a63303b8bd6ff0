/*
 * Two triggers fed by trigger-collider enter and stay events activate only for colliders whose
 * GameObject passes a tag and layer filter, and store that GameObject as the first target.
 */
using System.Collections.Generic;
using Assets.Scripts.Attributes;
using Assets.Scripts.Constants;
using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.Effect.EffectTrigger
{
    public class OnTargetFoundTriggerEnterTrigger : EffectTrigger
    {
        /// <summary>
        /// Tag names to accept; an empty list accepts any tag.
        /// </summary>
        public List<string> TargetTags;
        /// <summary>
        /// Layer names, compared with LayerMask.LayerToName of the object's layer; an empty list
        /// accepts any layer.
        /// </summary>
        public List<string> TargetLayers;
        private GameObject _target;

        [GameScriptEvent(GameScriptEvent.OnTargetFoundTriggerEnter)]
        public void OnTargetFoundTriggerEnter(Collider2D obj)
        {
            // A non-matching collider is ignored without calling Activate, so no failure event is
            // raised.
            if (TagAndLayerMatch(obj.gameObject))
            {
                _target = obj.gameObject;
                Activate();
            }
 
        }

        protected override void UpdateTargets()
        {
            if (Targets.Count < 1)
            {
                Targets = new List<GameObject>() { _target };
            }
            else
            {
                Targets[0] = _target;
            }
        }

        /// <summary>
        /// Both filters must pass. Example: with TargetTags [Enemy] and TargetLayers empty, an
        /// Enemy-tagged object on any layer matches and an untagged one does not.
        /// </summary>
        protected bool TagAndLayerMatch(GameObject target)
        {
            return (TargetTags.Count == 0 || TargetTags.Contains(target.tag)) &&
                   (TargetLayers.Count == 0 || TargetLayers.Contains(LayerMask.LayerToName(target.layer)));
        }
    }

    /// <summary>
    /// Same filter for the stay event; each matching event attempts Activate, subject to the
    /// trigger's conditions.
    /// </summary>
    public class OnTargetFoundTriggerStayTrigger : EffectTrigger
    {
        public List<string> TargetTags;
        public List<string> TargetLayers;
        private GameObject _target;

        [GameScriptEvent(GameScriptEvent.OnTargetFoundTriggerStay)]
        public void OnTargetFoundTriggerStay(Collider2D obj)
        {
            if (TagAndLayerMatch(obj.gameObject))
            {
                _target = obj.gameObject;
                Activate();
            }

        }

        protected override void UpdateTargets()
        {
            if (Targets.Count < 1)
            {
                Targets = new List<GameObject>() { _target };
            }
            else
            {
                Targets[0] = _target;
            }
        }

        protected bool TagAndLayerMatch(GameObject target)
        {
            return (TargetTags.Count == 0 || TargetTags.Contains(target.tag)) &&
                   (TargetLayers.Count == 0 || TargetLayers.Contains(LayerMask.LayerToName(target.layer)));
        }
    }
}
