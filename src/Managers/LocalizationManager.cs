/*
 * Loads a per-language JSON table of strings from Unity Resources and serves lookups by key.
 * Initialize picks the starting language: English on first launch, or the language stored in
 * PlayerPrefManager otherwise. ChangeLanguage loads that language's file and raises
 * OnLanguageChanged. Until a file is parsed, GetLocalizationText returns the caller's default.
 */
using Assets.Scripts.Constants;
using Assets.Scripts.GameScripts.GameLogic;

using SimpleJSON;

using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Managers
{
    public class LocalizationManager : GameLogic
    {

        #region Fields

        private const string LocalizationTextAssetsResourcesPath = "TextAssets/Localization/";

        private JSONNode _localizationJson;

        private static LocalizationManager _instance;

        public Language CurrentLanguage;

        #endregion

        #region Properties

        /// <summary>
        /// Finds the scene instance on first access and caches it for later calls.
        /// </summary>
        public static LocalizationManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<LocalizationManager>();
                }

                return _instance;
            }
        }

        #endregion

        #region Methods

        public void ChangeLanguage(Language language)
        {
            CurrentLanguage = language;
            // The enum name forms the asset path, so Language.English loads
            // "TextAssets/Localization/English".
            _localizationJson = JSON.Parse((Resources.Load(LocalizationTextAssetsResourcesPath + CurrentLanguage) as TextAsset).text);
            // Raised after the table is replaced, so listeners read the new strings.
            TriggerGameEvent(GameEvent.OnLanguageChanged, CurrentLanguage);
        }

        public string GetLocalizationText(string key, string defaultValue = "")
        {
            if (_localizationJson == null)
            {
                return defaultValue;
            }

            // A key whose string cast gives null falls back to defaultValue.
            return (string)_localizationJson[key] ?? defaultValue;
        }

        protected override void Initialize()
        {
            // Keeps the manager alive across scene loads.
            DontDestroyOnLoad(gameObject);
            if (PlayerPrefManager.Instance.FirstTimeOpenApp())
            {
                SystemLanguage systemLanguage = Application.systemLanguage;
                // Every system language, English included, maps to English.
                switch (systemLanguage)
                {
                    case SystemLanguage.English:
                        ChangeLanguage(Language.English);
                        break;

                    default:
                        ChangeLanguage(Language.English);
                        break;
                }
            }
            else
            {
                ChangeLanguage(PlayerPrefManager.Instance.GetCurrentLanguage());
            }
        }

        protected override void Deinitialize()
        {
        }

        #endregion

        #region Nested Type

        public enum Language
        {
            English,
        }

        #endregion

    }
}
