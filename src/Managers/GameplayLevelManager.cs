/*
 * Drives one gameplay level. It loads the chosen character, the falling object, the background and
 * the best-score line. While the scene loads it pre-spawns level chunks. Once the character's
 * intro finishes, it runs per-frame scoring, difficulty escalation and coin pacing until the
 * character dies. Level content comes from spawning threads that each keep a Y frontier moving
 * downward. An initial thread spawns a fixed number of weighted-random chunks, then hands its
 * frontier to the regular thread with the same Index, which spawns the best-scoring chunk whenever
 * the player nears it.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System;
using System.Collections.Generic;
using Assets.Scripts.GameScripts.GameLogic;
using Assets.Scripts.Constants;
using Assets.Scripts.GameScripts.GameLogic.LevelLogic;
using GameConstants = Assets.Scripts.Constants.GameConstants;
using Assets.Scripts.Managers;
using Assets.Scripts.Utility;
using Assets.Scripts.Attributes;
using Assets.Scripts.GameScripts.GameLogic.Utility;
using Assets.Scripts.ScripableObjects.LevelObjectTextSpawnModifiers;

namespace Assets.Scripts.Managers
{
    public class GameplayLevelManager : GameLogic
    {
        #region Constant

        /// <summary>
        /// Character prefab path is this folder followed by the PlayerCharacter enum value's name.
        /// </summary>
        public const string CharacterPrefabFolderPath = "Prefabs/PlayerCharacters/";
        /// <summary>
        /// Level prefabs sit in a folder named after the Level enum value, and each file name is
        /// prefixed with that same name, so the background resolves to
        /// Prefabs/Levels/{Level}/{Level}Background.
        /// </summary>
        public const string LevelPrefabsFolderPath = "Prefabs/Levels/";
        public const string ScoreRecordLinePrefabPath = "Prefabs/Levels/ScoreRecordLine";
        public const string LevelBackgroundPrefabName = "Background";
        public const string LevelFallObjectPrefabNmae = "FallingObject";

        public const float MinSpawnedDistanceForLevelStart = 25;
        /// <summary>
        /// Wave shifts are drawn from this range at initialization, so each session starts at a
        /// different phase of the funniness and rewardness sine waves.
        /// </summary>
        private const float SinWaveRandomShiftMin = 0;
        private const float SinWaveRandomShiftMax = 100;
        /// <summary>
        /// Distance in world Y the character must fall between coin bursts; it is redrawn after
        /// each burst.
        /// </summary>
        private const float CoinSpawnCooldownMin = 15;
        private const float CoinSpawnCooldownMax = 25;

        #endregion  

        #region Static

        private static GameplayLevelManager _instance;

        /// <summary>
        /// Lazily finds and caches the scene's manager on first access. Spawning threads use it to
        /// read difficulty and wave shifts and to start coroutines. It yields null when no instance
        /// exists in the scene.
        /// </summary>
        public static GameplayLevelManager Instance
        {
            get
            {
                if (_instance == null)
                    _instance = FindObjectOfType<GameplayLevelManager>();
                return _instance;
            }
        }

        #endregion     

        #region Public Vars

        /// <summary>
        /// Built by InitializeLevelObjectTextInfoMap, keyed first by the info's ObjectType
        /// character and then by its ScreenWidthPercentage as a string. It stays null when
        /// LevelObjectTextInfos is null or empty.
        /// </summary>
        public Dictionary<char, Dictionary<string, LevelObjectTextInfo>> LevelObjectTextInfoMap;

        /// <summary>
        /// Level that we are about to load
        /// The level name which known to the package has to match the level name used in other place
        /// </summary>
        public string LevelName;

        /// <summary>
        /// Begin times are seconds since the level started and go to the integer overload of
        /// Random.Range, so the max is exclusive: min 30 and max 60 gives 30 to 59.
        /// </summary>
        [ReadOnly]
        public int MediumBeginTimeMin;
        [ReadOnly]
        public int MediumBeginTimeMax;
        [ReadOnly]
        public int HardBeginTimeMin;
        [ReadOnly]
        public int HardBeginTimeMax;
        [ReadOnly]
        public int InsaneBeginTimeMin;
        [ReadOnly]
        public int InsaneBeginTimeMax;

        /// <summary>
        /// Paired with LevelObjectSpawningThreads by each thread's Index. The regular thread at
        /// that Index waits until this one has spent its spawn count, then continues from its
        /// frontier.
        /// </summary>
        public List<InitialLevelObjectSpawningThread> InitialLevelObjectSpawningThreads;

        public List<LevelObjectSpawningThread> LevelObjectSpawningThreads;

        public List<LevelObjectTextInfo> LevelObjectTextInfos;

        public PrefabFactory CoinFactory;

        #endregion

        #region Private Vars

        [HideInInspector]
        public PrefabFactory FallingObjectFactory;

        [HideInInspector]
        public PrefabFactory PlayerCharacterFactory;
        [HideInInspector]
        public GameConstants.PlayerCharacter PlayerCharacter;
        public GameConstants.Level Level;
        [HideInInspector]
        public GameObject PlayerCharacterGameObject;

        [HideInInspector]
        public bool LevelInProcess = false;

        /// <summary>
        /// Deepest distance reached, kept as a positive number because the character descends
        /// toward negative Y.
        /// </summary>
        [HideInInspector]
        public int PlayerScore = 0;
        [HideInInspector]
        public int CollectedCoin = 0;

        [HideInInspector]
        public LevelDifficulty CurrentDifficulty;

        /// <summary>
        /// Advanced only while the level is in process and not paused, so pauses do not bring
        /// difficulty changes closer.
        /// </summary>
        [HideInInspector]
        public float SecondsSinceLevelStarted = 0;
        /// <summary>
        /// Threshold compared with SecondsSinceLevelStarted for the next step up in difficulty.
        /// </summary>
        [HideInInspector]
        public float NextDifficultyTime;

        /// <summary>
        /// Reset to 0 by StartLevel and set to 1–4 by UpdateCoinSpawnCooldown when a burst becomes
        /// due.
        /// </summary>
        [HideInInspector]
        public int NextCoinSpawnCount;
        /// <summary>
        /// Time.time at StartLevel, subtracted in OnPlayerCharacterDie to report play time.
        /// </summary>
        [HideInInspector]
        public float GameStartTime;

        /// <summary>
        /// Will be reset when level is new level is loaded
        /// </summary>
        [SerializeField]
        public float FuninessWaveShiftValue;
        /// <summary>
        /// Will be reset when level is new level is loaded
        /// </summary>
        [SerializeField]
        public float RewardnessWaveShiftValue;

        /// <summary>
        /// Character Y at the last coin burst, or at level start. A burst becomes due once the
        /// character has fallen _coinSpawnCooldown below it.
        /// </summary>
        [HideInInspector]
        private float _lastPlayerCharacterPosYWhenCoinSpawned;
        [HideInInspector]
        private float _coinSpawnCooldown;

        /// <summary>
        /// Ordered Easy to Insane. ComputeValue maps each step to a difficulty term, and
        /// UpdateCurrentDifficulty only moves forward one step at a time.
        /// </summary>
        public enum LevelDifficulty
        {
            Easy = 1,
            Medium = 2,
            Hard = 3,
            Insane = 4
        }

        /// <summary>
        /// Set when the loading screen ends; StartTutorialLevel refuses to spawn the character
        /// before that.
        /// </summary>
        private bool _loadingScreenFinished = false;

        #endregion

        #region GameLogic

        /// <summary>
        /// Resets per-session state, preloads pools and builds the text-info map. It puts every
        /// spawning thread back to its starting frontier before the readiness coroutine starts
        /// watching them. Random wave shifts start the sine terms of ComputeValue at a fresh phase.
        /// </summary>
        protected override void Initialize()
        {
            AdsManager.Instance.FetchAds();
            LevelInProcess = false;
            CollectedCoin = 0;
            CoinFactory.PreLoadPool();
            InitializeLevelObjectTextInfoMap();
            // Threads must be reset here because SpawnNextObject reads CurrentSpawnedPosY and
            // ComputeValue reads LastSpawnedDistance.
            LevelObjectSpawningThreads.ForEach(t =>
            {
                t.InitializeThread();
            });
            InitialLevelObjectSpawningThreads.ForEach(t =>
            {
                t.InitializeThread();
            });
            GameplayCharacterParticleSystemManager.Instance.CacheParticles();
            FuninessWaveShiftValue = UnityEngine.Random.Range(SinWaveRandomShiftMin, SinWaveRandomShiftMax);
            RewardnessWaveShiftValue = UnityEngine.Random.Range(SinWaveRandomShiftMin, SinWaveRandomShiftMax);
            // Scene readiness is not reported at once; the coroutine first waits for the threads
            // to fill the top of the level.
            StartCoroutine(TriggerOnLevelManagerFinishedInitialization());
        }

        /// <summary>
        /// Polls once per frame for up to about 3 seconds of frame time. It keeps waiting while any
        /// thread that starts at or above Y -49 still has its frontier at or above -49; initial
        /// threads count only until their spawn count is spent. When content reaches below that, or
        /// time runs out, GameManager is told the scene finished initializing.
        /// </summary>
        private IEnumerator TriggerOnLevelManagerFinishedInitialization()
        {
            var timer = 3.0f;
            while (
                timer > 0 &&
                (
                    InitialLevelObjectSpawningThreads.Any(t => t.InitialLevelObjectSpawnPosY >= -49 && t.CurrentSpawnedPosY >= -49 && !t.OutOfSpawnCount()) ||
                    LevelObjectSpawningThreads.Any(t => t.InitialLevelObjectSpawnPosY >= -49 && t.CurrentSpawnedPosY >= -49)
                ))
            {
                timer -= Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
            GameManager.Instance.SceneFinishedInitialization = true;
        }

        /// <summary>
        /// Gives each text info its own PrefabFactory component on this GameObject, pooling 15
        /// copies of the info's GameObject. A second info with the same ObjectType and
        /// ScreenWidthPercentage makes Dictionary.Add throw ArgumentException.
        /// </summary>
        private void InitializeLevelObjectTextInfoMap()
        {
            if (LevelObjectTextInfos == null || LevelObjectTextInfos.Count == 0)
                return;
            LevelObjectTextInfoMap = new Dictionary<char, Dictionary<string, LevelObjectTextInfo>>();
            LevelObjectTextInfos.ForEach(info =>
            {
                // The inner dictionary is created the first time each ObjectType appears, so infos
                // sharing a type are grouped.
                if (!LevelObjectTextInfoMap.ContainsKey(info.ObjectType))
                    LevelObjectTextInfoMap.Add(info.ObjectType, new Dictionary<string, LevelObjectTextInfo>());             
                var factory = this.gameObject.AddComponent<PrefabFactory>();
                factory.PrefabGameObject = info.gameObject;
                factory.PoolAmount = 15;
                info.PrefabFactory = factory;
                LevelObjectTextInfoMap[info.ObjectType].Add(
                    info.ScreenWidthPercentage.ToString(),
                    info);
            });
        }

        protected override void Deinitialize()
        {

        }


        #endregion

        #region Game Event

        /// <summary>
        /// Coins are only tallied here; UpdateAfterGameFinish adds them to the stored balance when
        /// the run ends.
        /// </summary>
        [GameEvent(GameEvent.OnPlayerCollectedCoin)]
        public void UpdatedCoinCollected(int collectedAmount)
        {
            CollectedCoin += collectedAmount;
        }

        /// <summary>
        /// Load the appropriate pefab and prepoulate it
        /// To prevent frame drop during loading, the loading are allowed to occur during level loading screen
        /// </summary>
        [GameEvent(GameEvent.OnGameplayLevelSceneFinishedLoading)]
        public void OnGameplayLevelSceneFinishedLoading(GameConstants.Level level, GameConstants.PlayerCharacter playerCharacter)
        {
            // Level and PlayerCharacter must be set first, because every loader below builds its
            // resource path from them.
            PlayerCharacter = playerCharacter;
            Level = level;
            LoadPlayerCharacter();
            LoadFallingObject();
            SpawnLoadBackground();
            SpawnScoreRecordLine();
        }
        /// <summary>
        /// Destroys any earlier factory component instead of stacking a second one, then loads the
        /// character prefab and pools a single instance for spawning.
        /// </summary>
        void LoadPlayerCharacter()
        {
            if (PlayerCharacterFactory != null)
                UnityEngine.Object.DestroyImmediate(PlayerCharacterFactory);          
            PlayerCharacterFactory = this.gameObject.AddComponent<PrefabFactory>();
            PlayerCharacterFactory.PrefabLoadPath = CharacterPrefabFolderPath + PlayerCharacter;
            PlayerCharacterFactory.ReloadPrefab();
            PlayerCharacterFactory.PoolAmount = 1;
            PlayerCharacterFactory.PreLoadPool();
        }

        void SpawnLoadBackground()
        {          
            // Parented to the main camera, so the background moves with the camera as it tracks
            // the character.
            var background = Instantiate(Resources.Load(LevelPrefabsFolderPath + Level + "/" + Level + LevelBackgroundPrefabName)) as GameObject;
            background.transform.SetParent(Camera.main.transform);
        }

        void SpawnScoreRecordLine()
        {
            // The record line appears only after the tutorial has been played and only once a best
            // record above 0 exists.
            if (!PlayerPrefManager.Instance.TutorialPlayed())
            {
                return;
            }
            var currentBestRecord = PlayerPrefManager.Instance.GetLevelBestRecord(Level);
            if (currentBestRecord > 0)
            {
                var line = Resources.Load(ScoreRecordLinePrefabPath) as GameObject;
                // Placed at Y = -best record because scores are stored as positive depth; a best
                // of 120 draws the line at Y -120.
                Instantiate(line, new Vector3(0, -currentBestRecord, line.transform.position.z), Quaternion.identity);
            }
        }

        /// <summary>
        /// Same replace-and-pool pattern as LoadPlayerCharacter, applied to the level's falling
        /// object prefab.
        /// </summary>
        void LoadFallingObject()
        {
            if (FallingObjectFactory != null)
                UnityEngine.Object.DestroyImmediate(FallingObjectFactory);
            FallingObjectFactory = this.gameObject.AddComponent<PrefabFactory>();
            FallingObjectFactory.PrefabLoadPath = LevelPrefabsFolderPath + Level + "/" + Level + LevelFallObjectPrefabNmae;
            FallingObjectFactory.ReloadPrefab();
            FallingObjectFactory.PoolAmount = 1;
            FallingObjectFactory.PreLoadPool();
        }

        [GameEvent(GameEvent.OnLoadingScreenFinished)]
        public void OnLoadingScreenFinished()
        {
            // The flag is set before spawning so that later StartTutorialLevel calls see loading
            // as done.
            _loadingScreenFinished = true;
            InstantiatePlayerCharacterAndFallingObject();
        }

        /// <summary>
        /// Called when tutorial starts
        /// </summary>
        public void StartTutorialLevel()
        {
            // Prevents spawning before prefabs are ready, and prevents a second character when
            // OnLoadingScreenFinished has already spawned one.
            if(!_loadingScreenFinished || PlayerCharacterGameObject != null) return;
            InstantiatePlayerCharacterAndFallingObject();
        }

        /// <summary>
        /// Needs both factories loaded by OnGameplayLevelSceneFinishedLoading. Once
        /// PlayerCharacterGameObject is set, UpdateLevelObjectSpawningThreads stops chunk spawning
        /// until StartLevel sets LevelInProcess.
        /// </summary>
        private void InstantiatePlayerCharacterAndFallingObject()
        {
            // Starting Y is read from the FallingObject component on the falling object prefab
            // itself, at x 0.
            FallingObjectFactory.SpawnPrefab(new Vector2(0, FallingObjectFactory.PrefabGameObject.GetComponent<FallingObject>().InitialPosY), null);
            PlayerCharacterGameObject = PlayerCharacterFactory.SpawnPrefab(ScaleConstant.CenterScreenCoordinate, null);
            // The camera needs the spawned instance, so this event must come after the spawn.
            TriggerGameEvent(GameEvent.UpdateGameplayCameraFollowTarget, PlayerCharacterGameObject);
        }

        [GameEvent(GameEvent.OnPlayerCharacterIntroduced)]
        public void OnPlayerCharacterIntroduced()
        {
            StartLevel();
        }

        /// <summary>
        /// Order matters here. Difficulty and its event come first, coin tracking is anchored at
        /// the character's current Y, and LevelInProcess enables the per-frame updates just before
        /// the level-started event.
        /// </summary>
        private void StartLevel()
        {
            PlayerPrefManager.Instance.IncreaseGamePlayedCount();
            PlayerPrefManager.Instance.SetLastPlayTime();
            CurrentDifficulty = LevelDifficulty.Easy;
            // First escalation time, an integer in [MediumBeginTimeMin, MediumBeginTimeMax).
            NextDifficultyTime = UnityEngine.Random.Range(MediumBeginTimeMin, MediumBeginTimeMax);
            TriggerGameEvent(GameEvent.OnLevelDifficultyChanged, CurrentDifficulty);
            NextCoinSpawnCount = 0;
            _lastPlayerCharacterPosYWhenCoinSpawned = PlayerCharacterGameObject.transform.position.y;
            // The first cooldown is drawn from 0 rather than CoinSpawnCooldownMin, so the first
            // burst can come sooner than later ones.
            _coinSpawnCooldown = UnityEngine.Random.Range(0, CoinSpawnCooldownMax);
            LevelInProcess = true;
            GameStartTime = Time.time;
            TriggerGameEvent(GameEvent.OnGamePlayLevelStarted);
            Heyzap.HZIncentivizedAd.Fetch();
        }

        #endregion

        /// <summary>
        /// Spawning runs every frame, even before the level starts and while paused. The remaining
        /// updates run only while the level is in process and unpaused.
        /// </summary>
        protected void Update()
        {
            UpdateLevelObjectSpawningThreads();
            if (!LevelInProcess || GameManager.GameIsPaused)
                return;

            UpdateSineWaveValues();
            UpdateCoinSpawnCooldown();
            UpdatePlayerScore();
            UpdateSecondsSinceLevelStarted();
            UpdateCurrentDifficulty();
        }

        private void UpdateCoinSpawnCooldown()
        {
            // Y decreases as the character falls, so last Y minus current Y is the distance
            // fallen. With last -100, cooldown 20 and current -121, the gap is 21 ≥ 20, so a burst
            // is scheduled and both anchor and cooldown are reset.
            if(_lastPlayerCharacterPosYWhenCoinSpawned - PlayerCharacterGameObject.transform.position.y >= _coinSpawnCooldown)
            {
                // Integer Random.Range excludes its max, so this yields 1 to 4 coins.
                NextCoinSpawnCount = UnityEngine.Random.Range(1, 5);
                _lastPlayerCharacterPosYWhenCoinSpawned = PlayerCharacterGameObject.transform.position.y;
                _coinSpawnCooldown = UnityEngine.Random.Range(CoinSpawnCooldownMin, CoinSpawnCooldownMax);
            }           
        }

        private void UpdateSineWaveValues()
        {
            // Shifts grow by 0.2 per second, so the |sin| of each repeats about every 5π ≈ 15.7
            // seconds in ComputeValue.
            FuninessWaveShiftValue += Time.deltaTime / 5;
            RewardnessWaveShiftValue += Time.deltaTime / 5;
        }


        #region Managers

        /// <summary>
        /// Before the character exists, threads are driven as if it stood at Y 0, pre-filling the
        /// top of the level during loading. Afterwards, spawning runs only while the level is in
        /// process. A coroutine is started for every thread each frame, and each thread's
        /// IsSpawning flag makes overlapping ones exit at once.
        /// </summary>
        private void UpdateLevelObjectSpawningThreads()
        {
            if (PlayerCharacterGameObject != null && !LevelInProcess)
                return;
            var playerCharacterPosY = PlayerCharacterGameObject == null ? 0 : PlayerCharacterGameObject.transform.position.y;
            foreach (var spawningThread in InitialLevelObjectSpawningThreads)
            {
                StartCoroutine(spawningThread.SpawnNextObject(playerCharacterPosY));
            }
            foreach (var spawningThread in LevelObjectSpawningThreads)
            {
                StartCoroutine(spawningThread.SpawnNextObject(playerCharacterPosY));
            }
        }

        private void UpdatePlayerScore()
        {
            // Keeps the largest absolute Y reached, so moving back up never lowers the score: at Y
            // -50 after a best of 80 it stays 80.
            if (PlayerCharacterGameObject != null)
                PlayerScore = (int)Mathf.Max(Mathf.Abs(PlayerCharacterGameObject.transform.position.y), Mathf.Abs(PlayerScore));
        }

        private void UpdateSecondsSinceLevelStarted()
        {
            SecondsSinceLevelStarted += Time.deltaTime;
        }


        /// <summary>
        /// Advances at most one step per frame. Easy→Medium draws the Hard time, and Medium→Hard
        /// draws the Insane time. Hard→Insane needs no further time, and Insane is final; each
        /// change raises OnLevelDifficultyChanged.
        /// </summary>
        private void UpdateCurrentDifficulty()
        {
            if (SecondsSinceLevelStarted >= NextDifficultyTime && CurrentDifficulty != LevelDifficulty.Insane)
            {
                switch (CurrentDifficulty)
                {
                    case LevelDifficulty.Easy:
                        NextDifficultyTime = UnityEngine.Random.Range(HardBeginTimeMin, HardBeginTimeMax);
                        CurrentDifficulty = LevelDifficulty.Medium;
                        TriggerGameEvent(GameEvent.OnLevelDifficultyChanged, CurrentDifficulty);
                        break;
                    case LevelDifficulty.Medium:
                        NextDifficultyTime = UnityEngine.Random.Range(InsaneBeginTimeMin, InsaneBeginTimeMax);
                        CurrentDifficulty = LevelDifficulty.Hard;
                        TriggerGameEvent(GameEvent.OnLevelDifficultyChanged, CurrentDifficulty);
                        break;
                    case LevelDifficulty.Hard:
                        CurrentDifficulty = LevelDifficulty.Insane;
                        TriggerGameEvent(GameEvent.OnLevelDifficultyChanged, CurrentDifficulty);
                        break;
                }
            }
        }

        #endregion

        #region GamePlay 

        [GameEvent(GameEvent.OnPlayerCharacterDie)]
        public void OnPlayerCharacterDie()
        {
            // Character and level are sent as their enum integers with a text prefix; play time is
            // seconds since StartLevel.
            AnalyticsManager.Instance.TrackEvent("game_over", new Dictionary<string, object> {
                {"character","character"+(int)PlayerCharacter},
                {"level","level"+(int)Level},
                {"gameplaytime",Time.time-GameStartTime},
                {"coin_collected",CollectedCoin},
            });
            // Clearing this stops scoring, difficulty and coin updates, and, because the character
            // exists, it also halts chunk spawning.
            LevelInProcess = false;
        }

        #endregion

        #region UI

        [GameEvent(GameEvent.OnPlayerCharacterDieAnimationFinished)]
        public void OnPlayerCharacterDieAnimationFinished()
        {
            // All tweens stop and the game pauses before control passes to the testing menu or the
            // score screen.
            iTween.Stop();
            GameManager.Instance.SetPause(true);
            // A scene object named TestingToken sends the run back to the level testing menu
            // instead of the score screen.
            if (GameObject.Find("TestingToken"))
            {
                GameManager.Instance.LoadLevel(GameConstants.Level.LevelTestingMenu, false);
            }
            else
            {
                if (!PlayerPrefManager.Instance.TutorialPlayed())
                {
                    // On the tutorial run the best record is saved, but the score screen is always
                    // told that no record was beaten.
                    PlayerPrefManager.Instance.SetTutorialPlayed();
                    PlayerPrefManager.Instance.UpdateLevelBestRecord(Level, PlayerScore);
                    UpdateAfterGameFinish();
                    TriggerGameEvent(GameEvent.ShowScoreScreen, PlayerScore, false);
                }
                else
                {
                    UpdateAfterGameFinish();
                    var beatedBestOfBest = PlayerPrefManager.Instance.UpdateLevelBestRecord(Level, PlayerScore);
                    TriggerGameEvent(GameEvent.ShowScoreScreen, PlayerScore, beatedBestOfBest);
                }
            }
        }

        private void UpdateAfterGameFinish()
        {
            // Adds the run's coins to the stored balance; each finished run reaches this from one
            // of the two score-screen branches.
            PlayerPrefManager.Instance.ChangeCoinAmountBy(CollectedCoin);
        }

        [GameEvent(GameEvent.OnGamePauseToogled)]
        public void OnGamePauseToogled(bool paused)
        {
            // Keeps iTween animations in step with the game's pause state.
            if (paused)
            {
                iTween.Pause();
            }
            else
            {
                iTween.Resume();
            }
        }

        #endregion
        

        #region LevelObjectManager

        /// <summary>
        /// Builds a column of level content by parsing a chosen spawn info's modifier list at a Y
        /// frontier, which drops by each chunk's height.
        /// </summary>
        [Serializable]
        public class LevelObjectSpawningThread
        {
            #region constants

            /// <summary>
            /// Regular spawning happens only while the character is within this many units of the
            /// frontier.
            /// </summary>
            private const float MinNextSpawnDistance = 40;

            #endregion

            #region Public Vars

            public string ThreadName;
            /// <summary>
            /// Pairs this thread with the initial thread at the same position in
            /// InitialLevelObjectSpawningThreads.
            /// </summary>
            public int Index;
            [ReadOnly]
            public TextAsset PrefabTextInfo;
            /// <summary>
            /// Starting frontier; an initial thread overwrites it on its paired regular thread when
            /// it finishes.
            /// </summary>
            public float InitialLevelObjectSpawnPosY = -10;
            public List<LevelObjectSpawnInfo> LevelObjectSpawnInfos;

            #endregion

            #region Private Vars

            /// <summary>
            /// Y at which the next chunk begins; it is lowered by each chunk's TotalHeight.
            /// </summary>
            public float CurrentSpawnedPosY { get; set; }
            /// <summary>
            /// Guards against overlapping spawns, since a new coroutine for this thread is started
            /// every frame.
            /// </summary>
            public bool IsSpawning { get; set; }

            #endregion

            public void InitializeThread()
            {
                CurrentSpawnedPosY = InitialLevelObjectSpawnPosY;
                InitializeSpawnInfos();
            }

            private void InitializeSpawnInfos()
            {
                foreach (var info in LevelObjectSpawnInfos)
                {
                    // Puts every info 1000 above the starting frontier. At the first evaluation
                    // the distance divided by MaxTimenessDistance (3 gives 333) clamps to 1, so
                    // each info gets the full timeness bonus.
                    info.LastSpawnedDistance = InitialLevelObjectSpawnPosY + 1000;
                }
            }

            public void InitializeTestThread()
            {
                CurrentSpawnedPosY = InitialLevelObjectSpawnPosY;
                foreach (var info in LevelObjectSpawnInfos)
                {
                    info.LastSpawnedDistance = InitialLevelObjectSpawnPosY + 1000;
                }
            }

            /// <summary>
            /// Currently, time complexity will be O(n).
            /// The calculation of time complexity will be refined ordering is needed
            /// </summary>
            /// <param name="playerCharacterPosY">Player character position y.</param>
            public virtual IEnumerator SpawnNextObject(float playerCharacterPosY)
            {
                // Regular spawning waits while the paired initial thread still has spawns left.
                if (GameplayLevelManager.Instance.InitialLevelObjectSpawningThreads.ElementAtOrDefault(Index) != null &&
                    !GameplayLevelManager.Instance.InitialLevelObjectSpawningThreads[Index].OutOfSpawnCount())
                    yield break;
                // Skips when the frontier is out of reach or there is nothing to spawn: character
                // at -70 and frontier at -100 are 30 apart, which is ≤ 40, so spawning proceeds.
                if (Math.Abs(playerCharacterPosY - CurrentSpawnedPosY) > MinNextSpawnDistance ||
                    LevelObjectSpawnInfos == null || LevelObjectSpawnInfos.Count == 0)
                    yield break;
                if (IsSpawning)
                    yield break;
                
                IsSpawning = true;
                var nextInfoToSpawn = LevelObjectSpawnInfos.First();
                // Every info is scored at the current frontier and the highest one spawns. On ties
                // the earlier info wins, because only a strictly greater value replaces it.
                var currentMaxValue = nextInfoToSpawn
                    .ComputeValue(
                        CurrentSpawnedPosY,
                        GameplayLevelManager.Instance.CurrentDifficulty,
                        GameplayLevelManager.Instance.FuninessWaveShiftValue,
                        GameplayLevelManager.Instance.RewardnessWaveShiftValue);

                for (var i = 1; i < LevelObjectSpawnInfos.Count; ++i)
                {
                    float nextValue = LevelObjectSpawnInfos[i]
                        .ComputeValue(
                            CurrentSpawnedPosY,
                            GameplayLevelManager.Instance.CurrentDifficulty,
                            GameplayLevelManager.Instance.FuninessWaveShiftValue,
                            GameplayLevelManager.Instance.RewardnessWaveShiftValue);
                    if (nextValue > currentMaxValue)
                    {
                        nextInfoToSpawn = LevelObjectSpawnInfos[i];
                        currentMaxValue = nextValue;
                    }
                }

                // IsSpawning stays true until parsing finishes, so the frontier is final before
                // the next spawn can start.
                yield return GameplayLevelManager.Instance.StartCoroutine(SpawnByParsing(nextInfoToSpawn));
                IsSpawning = false;
            }

            /// <summary>
            /// Cursor passed through the modifier chain; TotalHeight is read back afterwards to
            /// move the frontier.
            /// </summary>
            [Serializable]
            public class TextSpawnMetaInfo
            {
                public float NextSpawnPosX;
                public float NextSpawnPosY;
                public float NextSpawnPosZ;
                public float TotalHeight;
            }

            protected IEnumerator SpawnByParsing(LevelObjectSpawnInfo levelObjectSpawnInfo)
            {
                // Starts at the left visible boundary and the current frontier. The chain runs
                // from its root, and once it finishes, the frontier drops by the height the chain
                // reported.
                var textSpawnMetaInfo = new TextSpawnMetaInfo {
                    NextSpawnPosX = ScaleConstant.LeftVisableBoundryXCoordinate,
                    NextSpawnPosY = CurrentSpawnedPosY,
                    NextSpawnPosZ = 0,
                    TotalHeight = 0
                };
                yield return GameplayLevelManager.Instance.StartCoroutine(
                    levelObjectSpawnInfo.LevelObjectTextSpawnModifierList.Root.Invoke (
                        levelObjectSpawnInfo.LevelObjectTextSpawnModifierList.Modifiers, 
                        textSpawnMetaInfo, false, new List<Action<GameObject>>())
                );
                CurrentSpawnedPosY -= textSpawnMetaInfo.TotalHeight;
            }
        }

        /// <summary>
        /// Spawns exactly SpawnTime chunks with no distance check, each picked at random weighted
        /// by Difficulty. It then hands its frontier to the regular thread with the same Index.
        /// </summary>
        [Serializable]
        public class InitialLevelObjectSpawningThread : LevelObjectSpawningThread
        {
            public int SpawnTime;

            private int _spawnedCount = 0;
            /// <summary>
            /// A SpawnTime of 0 counts as spent from the start, so the paired regular thread never
            /// waits.
            /// </summary>
            public bool OutOfSpawnCount() { return _spawnedCount >= SpawnTime; }

            /// <summary>
            /// Currently, time complexity will be O(n).
            /// The calculation of time complexity will be refined if ordering is needed
            /// </summary>
            /// <param name="playerCharacterPosY">Player character position y.</param>
            public override IEnumerator SpawnNextObject(float playerCharacterPosY)
            {
                if (OutOfSpawnCount() || IsSpawning)
                    yield break;

                IsSpawning = true;

                var currentBaseChance = 0.0f;
                // Example weighting: Difficulty values 2, 3 and 5 total 10. A draw of 4 falls
                // outside [0, 2] but inside [2, 5], so the second info is picked; a draw on a
                // shared boundary goes to the earlier info. The list must be non-empty, since
                // First throws otherwise.
                var totalChance = LevelObjectSpawnInfos.Select(info => info.Difficulty).Sum();
                var randomValue = UnityEngine.Random.Range(0, totalChance);
                var nextInfoToSpawn = LevelObjectSpawnInfos.First();

                foreach (var info in LevelObjectSpawnInfos)
                {
                    if (randomValue >= currentBaseChance && randomValue <= currentBaseChance + info.Difficulty)
                    {
                        nextInfoToSpawn = info;
                        break;
                    }
                    currentBaseChance += info.Difficulty;
                }

                yield return GameplayLevelManager.Instance.StartCoroutine(SpawnByParsing(nextInfoToSpawn));
                // Counted only after parsing finished, so OutOfSpawnCount turns true only once the
                // frontier is final.
                _spawnedCount++;
                if (OutOfSpawnCount())
                {
                    // The regular thread resumes exactly where this one ended. Setting
                    // InitialLevelObjectSpawnPosY too changes how that thread is judged by the
                    // readiness check in TriggerOnLevelManagerFinishedInitialization.
                    GameplayLevelManager.Instance.LevelObjectSpawningThreads[Index].InitialLevelObjectSpawnPosY = CurrentSpawnedPosY;
                    GameplayLevelManager.Instance.LevelObjectSpawningThreads[Index].CurrentSpawnedPosY = CurrentSpawnedPosY;
                }
                IsSpawning = false;
            }
        }
       
        /// <summary>
        /// Each level object info contains the text info, which will be parsed and spawned accordingly
        /// The level object info also contains the attributes like LastSpawnedDistance
        /// </summary>
        [Serializable]
        public class LevelObjectSpawnInfo
        {
            /// <summary>
            /// The timeness term ranges from 0 to this value.
            /// </summary>
            private const float TimenessMaxValue = 3;
            private const float NoiseMin = 0;
            /// <summary>
            /// Uniform noise in this range is added to every score, so chunks with close scores are
            /// picked in varying order.
            /// </summary>
            private const float NoiseMax = 10;

            /// <summary>
            /// The content is parsed by the game logic used by the level and it determined
            /// the position of the spawned level object and if the level object attributes indicates
            /// there is a need to create extra objects or affect other level object, it will do so
            /// </summary>
            [ReadOnly]
            public LevelObjectTextSpawnModifierList LevelObjectTextSpawnModifierList;

            /// <summary>
            /// Normally the name of the text file
            /// </summary>
            [ReadOnly]
            public string Name;

            /// <summary>
            /// Range from 0 to 10
            /// Significant effect of the chancen of spawning this level object
            /// </summary>
            [ReadOnly]
            public float Difficulty;

            /// <summary>
            /// Range from 0 to 10
            /// When difficulty is small, the randomness become major change for chance of spawning this level object
            /// When difficulty grows, more random number will add
            /// </summary>
            [ReadOnly]
            public float Randomness;

            /// <summary>
            /// Set to 3 in prefab
            /// When LastSpawnedDistance is greater, than the chance raised higher
            /// </summary>
            [ReadOnly]
            public float MaxTimenessDistance;

            /// <summary>
            /// Range from 0 to 10
            /// Will be changed by 1.
            /// This value is bigger, the reward caused by positive action increases, which will allow the player to earn more coins
            /// Set to one for start coin logo, which permanently lead u to use the function of start object
            /// </summary>
            [ReadOnly]
            public float Rewardness;

            /// <summary>
            /// Range from 0 to 10
            /// Will be changed by a sin wave with small amplitude
            /// This value is bigger, the fun of this action caused increases according
            /// </summary>
            [ReadOnly]
            public float Funiness;

            [HideInInspector]
            public PrefabFactory PrefabFactory;
            /// <summary>
            /// Set by the thread to 1000 above its starting frontier; ComputeValue's timeness term
            /// grows with its distance from the frontier.
            /// </summary>
            [HideInInspector]
            public float LastSpawnedDistance;

            public float ComputeValue(float currentSpawnDistance, LevelDifficulty currentDifficulty, float funinessWaveShiftValue, float rewardnessWaveShiftValue)
            {
                //Set the basic difficuly of each information
                float difficultyValue = 0;

                // Difficulty term is −D at Easy, −D/2 at Medium, +D/2 at Hard and +D at Insane, so
                // harder chunks gain score as the level escalates. With Difficulty 4 and
                // Randomness 2, Easy gives 2 − 4 = −2 before the other terms, while Insane gives
                // 6.
                switch (currentDifficulty)
                {
                    case LevelDifficulty.Easy:
                        difficultyValue = -Difficulty;
                        break;
                    case LevelDifficulty.Medium:
                        difficultyValue = -Difficulty * 0.5f;
                        break;
                    case LevelDifficulty.Hard:
                        difficultyValue = +Difficulty * 0.5f;
                        break;
                    case LevelDifficulty.Insane:
                        difficultyValue = Difficulty;
                        break;
                }

                //Time
                var timenessBase =
                    TimenessMaxValue * Easing.EaseIn(
                            Mathf.Max(
                                0,
                                Mathf.Min(
                                    1,
                                    Mathf.Abs(LastSpawnedDistance - currentSpawnDistance) / MaxTimenessDistance
                                )
                            ),
                            EasingType.Linear
                        );

                //Reward
                var rewarknessBase = Rewardness * Mathf.Abs(Mathf.Sin(rewardnessWaveShiftValue));


                //Funness
                var funninessBase = Funiness * Mathf.Abs(Mathf.Sin(funinessWaveShiftValue));

                // Timeness is the distance between LastSpawnedDistance and the frontier over
                // MaxTimenessDistance, clamped to 0..1, passed through Easing.EaseIn and scaled by
                // 3. Reward and fun scale their weights by the |sin| of the manager's shift
                // values, so each swings between 0 and its full weight.
                return Randomness + difficultyValue + timenessBase + rewarknessBase + funninessBase + UnityEngine.Random.Range(NoiseMin, NoiseMax);
            }
        }
        #endregion
    }
}
