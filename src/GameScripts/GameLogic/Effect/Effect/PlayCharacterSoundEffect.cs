/*
 * Loads a character-specific sound clip once, at initialization, and plays it at the main camera's
 * position on each activation. The resource path joins the sound-effect folder constant, the
 * character and the SoundEffect value. On the main menu the character comes from the menu's
 * current selection; in any other level it comes from the gameplay level manager.
 */
using System;
using System.Collections;
using Assets.Scripts.GameScripts.GameLogic.UI;
using Assets.Scripts.Constants;
using Assets.Scripts.GameScripts.GameLogic.LevelLogic;
using Assets.Scripts.Managers;
using Assets.Scripts.Utility;
using Assets.Scripts.Utility.GameValue;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.Scripts.GameScripts.GameLogic.Effect.Effect
{
    public class PlayCharacterSoundEffect : Effect
    {
        public CharacterSoundEffect SoundEffect;

        public AudioClip Clip;

        protected override void Initialize()
        {
            if (GameManager.Instance.CurrentLevel == GameConstants.Level.MainMenu)
            {
                Clip = Resources.Load(GameConstants.CharacterSoundEffectPath + MainMenu.CurrentSelectedCharacter + SoundEffect) as AudioClip;
            }
            else
            {
                Clip = Resources.Load(GameConstants.CharacterSoundEffectPath + GameplayLevelManager.Instance.PlayerCharacter + SoundEffect) as AudioClip;
            }
        }

        protected override IEnumerator ActivateEffectHook()
        {
            // A failed load leaves Clip null, so activation then plays nothing.
            if (Clip != null)
            {
                AudioSource.PlayClipAtPoint(Clip, Camera.main.transform.position);
            }
            yield break;
        }
    }
}
