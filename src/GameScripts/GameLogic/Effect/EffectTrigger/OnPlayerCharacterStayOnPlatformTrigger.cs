/*
 * Two triggers run effects while a player character stays on a platform, one for the collision and
 * one for the platform's trigger area, with the reported object as the first target. Each stay
 * event received attempts activation, so any limit on how often effects run comes from the trigger
 * conditions. Labels are filtered as in the enter and leave triggers: an empty list accepts all,
 * otherwise membership is required, or absence when PlayerCharacterFilterReversed is set.
 */
using Assets.Scripts.Attributes;
using Assets.Scripts.Constants;
using Assets.Scripts.GameScripts.GameLogic.LevelLogic;
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Scripts.GameScripts.GameLogic.Effect.EffectTrigger
{
    public class OnPlayerCharacterStayOnPlatformTrigger : EffectTrigger
    {
        private GameObject _target;
        /// <summary>
        /// An empty list turns filtering off; otherwise this list is matched against the
        /// character's CharacterLabel.
        /// </summary>
        public List<Assets.Scripts.Constants.GameConstants.PlayerCharacter> PlayerCharacterLabelsFilter;
        public bool PlayerCharacterFilterReversed;

        [GameScriptEvent(GameScriptEvent.OnPlayerCharacterStayOnPlatform)]
        public void OnPlayerCharacterStayOnPlatform(Collision2D col, GameObject obj, PlayerCharacter playerCharacter)
        {
            if (PlayerCharacterLabelsFilter.Count == 0)
            {
                _target = obj;
                Activate();
                return;
            }
            // Example: with filter [A] and reversed false, only A activates; with reversed true,
            // every label except A activates.
            if ((PlayerCharacterFilterReversed && !PlayerCharacterLabelsFilter.Contains(playerCharacter.CharacterLabel)) ||
                (!PlayerCharacterFilterReversed && PlayerCharacterLabelsFilter.Contains(playerCharacter.CharacterLabel)))
            {
                _target = obj;
                Activate();
            }
        }

        /// <summary>
        /// Replaces slot 0 with the latest reported object and creates the list on first use.
        /// </summary>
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
    }

    /// <summary>
    /// Trigger-area stay variant; the handler has no Collision2D argument but uses the same filter.
    /// </summary>
    public class OnPlayerCharacterStayPlatformTriggerTrigger : EffectTrigger
    {
        private GameObject _target;
        public List<Assets.Scripts.Constants.GameConstants.PlayerCharacter> PlayerCharacterLabelsFilter;
        public bool PlayerCharacterFilterReversed;

        [GameScriptEvent(GameScriptEvent.OnPlayerCharacterStayOnPlatformTrigger)]
        public void OnPlayerCharacterStayOnPlatformTrigger(GameObject obj, PlayerCharacter playerCharacter)
        {
            if (PlayerCharacterLabelsFilter.Count == 0)
            {
                _target = obj;
                Activate();
                return;
            }
            // Accepts a listed label, or any unlisted label when reversed.
            if ((PlayerCharacterFilterReversed && !PlayerCharacterLabelsFilter.Contains(playerCharacter.CharacterLabel)) ||
                (!PlayerCharacterFilterReversed && PlayerCharacterLabelsFilter.Contains(playerCharacter.CharacterLabel)))
            {
                _target = obj;
                Activate();
            }
        }

        /// <summary>
        /// Same single-slot target update as the collision variant.
        /// </summary>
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
    }
}
