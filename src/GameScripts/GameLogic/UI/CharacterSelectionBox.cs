using Assets.Scripts.Attributes;
using Assets.Scripts.Constants;
using Assets.Scripts.Managers;

using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.GameScripts.GameLogic.UI
{
    /// <summary>
    /// The CharacterSelectionBox class. Child of GameLogic class.
    /// </summary>
    public class CharacterSelectionBox : GameLogic
    {
        /// <summary>
        /// The character.
        /// </summary>
        public GameConstants.PlayerCharacter Character;

        /// <summary>
        /// The character image.
        /// </summary>
        public Image CharacterImage;

        /// <summary>
        /// The original scale.
        /// </summary>
        private Vector3 _originalScale;

        /// <summary>
        /// The is secret character flag.
        /// </summary>
        private bool _isSecretCharacter;

        /// <summary>
        /// Plays the single audio clip.
        /// </summary>
        /// <param name="clip">The clip.</param>
        public void PlaySingleAudioClip(AudioClip clip)
        {
            AudioSource.PlayClipAtPoint(clip, Camera.main.transform.position);
        }

        /// <summary>
        /// The FirstTimeInitialize method.
        /// </summary>
        protected override void FirstTimeInitialize()
        {
            CharacterImage = GetComponent<Image>();
            _isSecretCharacter = PlayerPrefManager.Instance.IsCharacterSecret(Character);
            _originalScale = transform.localScale;
        }

        /// <summary>
        /// The Initialize method.
        /// </summary>
        protected override void Initialize()
        {
            GreyOutCharacterSelectionBox();
        }

        /// <summary>
        /// The Deinitialize method.
        /// </summary>
        protected override void Deinitialize()
        {
        }

        /// <summary>
        /// Greies the out of character selection box.
        /// </summary>
        public void GreyOutCharacterSelectionBox()
        {
            if (!PlayerPrefManager.Instance.IsCharacterUnlocked(Character))
            {
                if (_isSecretCharacter)
                {
                    CharacterImage.color = new Color(0.0f, 0.0f, 0.0f);
                }
                else
                {
                    CharacterImage.color = new Color(0.7f, 0.7f, 0.7f);
                }
            }
        }

        /// <summary>
        /// Called when [game script event] triggered.
        /// </summary>
        [GameScriptEvent(GameScriptEvent.OnCharacterSelectionBoxChoosen)]
        public void OnCharacterSelectionBoxChoosen()
        {
            transform.localScale = _originalScale * 1.3f;
            
            if (PlayerPrefManager.Instance.IsCharacterUnlocked(Character))
            {
                this.TriggerGameScriptEvent(GameScriptEvent.SetAnimatorBoolState, "Selected", true);

                if (_isSecretCharacter)
                {
                    CharacterImage.color = new Color(1.0f, 1.0f, 1.0f);
                }
            }
        }

        /// <summary>
        /// Called when [start loading screen] triggered.
        /// </summary>
        [GameEvent(GameEvent.StartLoadingScreen)]
        public void StartLoadingScreen()
        {
        }

        /// <summary>
        /// Called when [game script event] triggered.
        /// </summary>
        [GameScriptEvent(GameScriptEvent.OnCharacterSelectionBoxUnchoosen)]
        public void OnCharacterSelectionBoxUnchoosen()
        {
            transform.localScale = _originalScale;

            if (PlayerPrefManager.Instance.IsCharacterUnlocked(Character))
            {
                this.TriggerGameScriptEvent(GameScriptEvent.SetAnimatorBoolState, "Selected", false);

                if (_isSecretCharacter)
                {
                    CharacterImage.color = new Color(0.0f, 0.0f, 0.0f);
                }
            }
        }
    }
}
