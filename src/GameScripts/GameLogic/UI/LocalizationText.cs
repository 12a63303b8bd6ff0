using Assets.Scripts.Attributes;
using Assets.Scripts.Managers;

using UnityEngine.UI;

namespace Assets.Scripts.GameScripts.GameLogic.UI
{
    /// <summary>
    /// The LocalizationText class. Child of GameLogic class.
    /// </summary>
    public class LocalizationText : GameLogic
    {
        /// <summary>
        /// The key.
        /// </summary>
        public string Key;

        /// <summary>
        /// The text.
        /// </summary>
        public Text Text;

        [GameEvent(Constants.GameEvent.OnLanguageChanged)]
        public void OnLanguageChanged(LocalizationManager.Language language)
        {
            Text.text = LocalizationManager.Instance.GetLocalizationText(Key, Text.text);
        }

        /// <summary>
        /// The Initialize method.
        /// </summary>
        protected override void Initialize()
        {
            Text = GetComponent<Text>();
            Text.text = LocalizationManager.Instance.GetLocalizationText(Key, Text.text);
        }

        /// <summary>
        /// The Deinitialize method.
        /// </summary>
        protected override void Deinitialize()
        {
        }
    }
}
