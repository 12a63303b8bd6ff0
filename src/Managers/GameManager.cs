/*
 * Loads game settings from a bundled JSON text asset, sets up the screen and frame rate, and
 * steers level loading and pausing for the whole game. On the first Update it starts either the
 * tutorial gameplay level or the main menu. Only one level load runs at a time: it pauses, asks
 * for the loading screen through game events, loads the scene asynchronously and runs callbacks.
 * It then waits until the loading screen reports it is shown and the scene sets
 * SceneFinishedInitialization. Pause state is a static flag, and Time.timeScale follows it only
 * while a gameplay level is in process.
 */
using Assets.Scripts.Attributes;
using Assets.Scripts.Constants;
using Assets.Scripts.GameScripts.GameLogic;
using Assets.Scripts.GameScripts.GameLogic.Utility;
using Assets.Scripts.MonoScripts;
using SimpleJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Scripts.Managers
{

    public class GameManager : GameLogic
    {

        public int TargetedFPS { get; private set; }
        public int NonFreeGiftPrice { get; private set; }
        public string Version { get; private set; }

        /// <summary>
        /// Three pairs of max and min values (low, medium and high) read from the settings file;
        /// this class only stores them.
        /// </summary>
        public int HighGoldRollMax { get; private set; }
        public int HighGoldRollMin { get; private set; }
        public int MediumGoldRollMax { get; private set; }
        public int MediumGoldRollMin { get; private set; }
        public int LowGoldRollMax { get; private set; }
        public int LowGoldRollMin { get; private set; }

        #region ParseConstants
        const string TargetedFPSKey = "TargetedFPS";
        const string NonFreeGiftPriceKey = "NonFreeGiftPrice";
        const string VersionKey = "Version";
        const string HighGoldRollMaxKey = "HighGoldRollMax";
        const string HighGoldRollMinKey = "HighGoldRollMin";
        const string MediumGoldRollMaxKey = "MediumGoldRollMax";
        const string MediumGoldRollMinKey = "MediumGoldRollMin";
        const string LowGoldRollMaxKey = "LowGoldRollMax";
        const string LowGoldRollMinKey = "LowGoldRollMin";
        /// <summary>
        /// Set on the first Update so that the start-up routing in Update runs exactly once.
        /// </summary>
        bool _applicationStarted;
        /// <summary>
        /// Reads the GameConstant text asset, which must be assigned before FirstTimeInitialize
        /// runs, and converts each key with AsInt, except Version, which is taken as a string.
        /// </summary>
        void ParseGameConstants()
        {
            JSONNode jsonConstants = JSON.Parse(GameConstant.text);

            TargetedFPS = jsonConstants[TargetedFPSKey].AsInt;
            NonFreeGiftPrice = jsonConstants[NonFreeGiftPriceKey].AsInt;
            Version = jsonConstants[VersionKey];
            HighGoldRollMax = jsonConstants[HighGoldRollMaxKey].AsInt;
            HighGoldRollMin = jsonConstants[HighGoldRollMinKey].AsInt;
            MediumGoldRollMax = jsonConstants[MediumGoldRollMaxKey].AsInt;
            MediumGoldRollMin = jsonConstants[MediumGoldRollMinKey].AsInt;
            LowGoldRollMax = jsonConstants[LowGoldRollMaxKey].AsInt;
            LowGoldRollMin = jsonConstants[LowGoldRollMinKey].AsInt;
        }


        #endregion

        #region InternalConstants
        private const string GameplayLevelSceneName = "GameplayLevel";
        private const string EmptySceneName = "EmptyScene";
        private const string GameplayLevelManagerPrefabName = "LevelManager";
        public const string LevelPrefabsFolderPath = "Prefabs/Levels/";

        public const string GameConstantsPath = "TextAssets/GameConstants";
        #endregion

        #region Singleton
        private static GameManager _instance;

        public static GameManager Instance
        {
            get
            {
                if (_instance == null)
                    _instance = GameObject.FindObjectOfType<GameManager>();

                return _instance;
            }
        }
        #endregion

        public GameConstants.Level CurrentLevel;

        public bool LoadingLevel { get; private set; }

        /// <summary>
        /// True once the loading screen has reported that it is shown; LoadLevelCooroutine waits on
        /// it and clears it after each load.
        /// </summary>
        bool _loadingScreenIntroducted = false;

        public static bool GameIsPaused { get; set; }

        public TextAsset GameConstant;

        /// <summary>
        /// Set from outside by the loaded scene; the load coroutine waits until it is true before
        /// finishing.
        /// </summary>
        public bool SceneFinishedInitialization = false;

        #region Unity specifics

        protected override void FirstTimeInitialize()
        {
            base.FirstTimeInitialize();

            // Must come before SetFPS, which reads the TargetedFPS value filled in here.
            ParseGameConstants();
            DontDestroyOnLoad(this.gameObject);
            GameIsPaused = false;
            LoadingLevel = false;
            _loadingScreenIntroducted = false;

            Screen.orientation = ScreenOrientation.Portrait;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            Application.runInBackground = true;

            SetFPS();
        }

        protected void Update()
        {
            if (!_applicationStarted)
            {
                _applicationStarted = true;

                // A testing build's TestingToken has already asked for the testing menu.
                if (GameObject.Find("TestingToken"))
                    return;

                // A player who has not played the tutorial goes straight to the DefaultLevel
                // gameplay level with the SillyChicken character; everyone else gets the main menu
                // behind a loading screen.
                if (!PlayerPrefManager.Instance.TutorialPlayed())
                    LoadGameplayLevel(GameConstants.Level.DefaultLevel, GameConstants.PlayerCharacter.SillyChicken);
                else
                {
                    LoadLevel(GameConstants.Level.MainMenu, true);
                }
            }
        }

        private void SetFPS()
        {
            Application.targetFrameRate = TargetedFPS;
        }

        protected void OnApplicationFocus(bool focusStatus)
        {
            // Fires only when focus is lost, no game has been played yet and the quit has not been
            // recorded; the flag is set before tracking so the event is sent at most once.
            if (PlayerPrefManager.Instance.GetGamePlayedCount() < 1 && !PlayerPrefManager.Instance.QuitedInFirstTimeExperience() && !focusStatus)
            {
                PlayerPrefManager.Instance.SetQuitedInFirstTimeExperience();
                AnalyticsManager.Instance.TrackEvent("firstexperience_quit",
                    new Dictionary<string, object>()
                {
                    {"gamecount" , PlayerPrefManager.Instance.GetGamePlayedCount()},
                    {"lifetime" , PlayerPrefManager.Instance.GetTotalAppOpenedTime()},
                });
            }
        }
        protected override void Initialize()
        {

        }
        protected override void Deinitialize()
        {

        }
        #endregion

        #region PauseLogic
        public void TooglePause()
        {
            SetPause(!GameIsPaused);
        }

        public void SetPause(bool pause)
        {
            GameIsPaused = pause;

            // Time.timeScale changes only when a GameplayLevelManager exists and its level is in
            // process; otherwise only the flag changes and the event fires.
            if (pause && GameplayLevelManager.Instance != null && GameplayLevelManager.Instance.LevelInProcess)
                Time.timeScale = 0;
            else if (!pause && GameplayLevelManager.Instance != null && GameplayLevelManager.Instance.LevelInProcess)
                Time.timeScale = 1;

            TriggerGameEvent(GameEvent.OnGamePauseToogled, GameIsPaused);
        }

        #endregion

        #region Application Flow
        public void LoadLevel(GameConstants.Level level, bool playLoadingScreen = true, Action onLevelSceneFinishedLoading = null)
        {
            StartCoroutine(LoadLevelCooroutine(level, playLoadingScreen, onLevelSceneFinishedLoading));
        }

        public void LoadGameplayLevel(GameConstants.Level level, GameConstants.PlayerCharacter character, bool playLoadingScreen = true)
        {
            StartCoroutine(LoadLevelCooroutine(level, playLoadingScreen,
                onLevelSceneFinishedLoading: () =>
                {
                    // Builds the path from the level name, which for DefaultLevel gives
                    // Prefabs/Levels/DefaultLevel/DefaultLevelLevelManager, and instantiates that
                    // prefab right after the scene loads.
                    Instantiate(Resources.Load(LevelPrefabsFolderPath + level + "/" + level + GameplayLevelManagerPrefabName));
                },
                onLevelSceneFinishedInitialization: () => 
                {
                    TriggerGameEvent(GameEvent.OnGameplayLevelSceneFinishedLoading, level, character);
                }));
        }

        IEnumerator LoadLevelCooroutine(GameConstants.Level level, bool playLoadingScreen, Action onLevelSceneFinishedLoading = null, Action onLevelSceneFinishedInitialization = null)
        {
            // A second load started while one is still running ends here without loading anything.
            if (LoadingLevel)
                yield break;

            SceneFinishedInitialization = false;
            LoadingLevel = true;

            SetPause(true);

            if (playLoadingScreen)
                PlayLoadingAnimation();
            else
                _loadingScreenIntroducted = true;

            // All gameplay levels share one scene; every other level loads a scene named after its
            // enum value.
            string levelName = IsGamePlayerLevel(level) ? GameplayLevelSceneName : level.ToString();

            if (CurrentLevel == GameConstants.Level.MainMenu && MainMenuSceneSet.Instance != null)
                MainMenuSceneSet.Instance.gameObject.SetActive(false);

            switch(level)
            {
                case GameConstants.Level.MainMenu:
                    // When the main menu set already exists, an empty scene is loaded instead of
                    // the menu scene, and the set is hidden during the load and shown again
                    // afterwards.
                    if (MainMenuSceneSet.Instance != null)
                        levelName = EmptySceneName;
                    break;
                default:
                    break;
            }

            CurrentLevel = level;

            AsyncOperation levelLoadOperation = SceneManager.LoadSceneAsync(levelName);

            yield return levelLoadOperation;

            switch (level)
            {
                case GameConstants.Level.MainMenu:
                    if (MainMenuSceneSet.Instance != null)
                        MainMenuSceneSet.Instance.gameObject.SetActive(true);
                    break;
                default:
                    break;
            }

            if (onLevelSceneFinishedLoading != null)
                onLevelSceneFinishedLoading();


            // Waits until the loading screen is shown and the scene has set
            // SceneFinishedInitialization, checking about once per frame.
            while(!_loadingScreenIntroducted || !SceneFinishedInitialization)
            {
                yield return new WaitForSeconds(Time.deltaTime);
            }

            _loadingScreenIntroducted = false;

            if (onLevelSceneFinishedInitialization != null)
                onLevelSceneFinishedInitialization();



            // Without a loading screen this raises OnLoadingScreenFinished directly (asking the
            // loading screen to finish would raise it twice), and its handler below lifts the pause.
            if (playLoadingScreen)
                TriggerGameEvent(GameEvent.FinishLoadingScreen);
            else
                TriggerGameEvent(GameEvent.OnLoadingScreenFinished);

            LoadingLevel = false;

        }

        public bool IsGamePlayerLevel(GameConstants.Level level)
        {
            // Enum values above 10 count as gameplay levels, so a value of 11 returns true and 10
            // returns false.
            return (int)level > 10;
        }

        [GameEvent(GameEvent.OnLoadingScreenFinished)]
        public void OnLoadingScreenFinished()
        {
            SetPause(false);
        }

        [GameEvent(GameEvent.OnLoadingScreenIntroduced)]
        public void OnLoadingScreenIntroduced()
        {
            _loadingScreenIntroducted = true;
        }

        /// <summary>
        /// Clears the intro flag before raising StartLoadingScreen, so a load waits for the
        /// OnLoadingScreenIntroduced reply.
        /// </summary>
        public void PlayLoadingAnimation()
        {
            _loadingScreenIntroducted = false;
            TriggerGameEvent(GameEvent.StartLoadingScreen);
        }

        #endregion
    }
}
