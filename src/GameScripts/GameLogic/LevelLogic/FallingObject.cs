/*
 * Drives the falling hazard's speed. Per-level values are read from JSON, and on each unpaused
 * frame of a running level the target speed may rise by a random amount set by the current
 * difficulty. A catch-up bonus is added while the player is far away, and the sum, scaled by
 * screen ratio, is written to FallingSpeed. Loading also pushes the difficulty begin-time ranges
 * into GameplayLevelManager. The x position is held within ±0.3, and the moving sound's pitch
 * follows the vertical distance to the player.
 */
using System;
using Assets.Scripts.Attributes;
using Assets.Scripts.Constants;
using Assets.Scripts.Managers;
using Assets.Scripts.Utility;
using Assets.Scripts.Utility.GameValue;
using SimpleJSON;
using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.LevelLogic
{
    [RequireComponent(typeof(SpriteRenderer))]
    public class FallingObject : GameLogic
    {
        const string InfoPath = "TextAssets/FallingObjects";

        /// <summary>
        /// Field names read from the current level's JSON object; the speed Min/Max pairs bound
        /// random draws, and the begin-time pairs are handed to GameplayLevelManager.
        /// </summary>
        const string InitialSpeedMinKey = "InitialSpeedMin";
        const string InitialSpeedMaxKey = "InitialSpeedMax";
        const string EasyFallingSpeedMinKey = "EasyFallingSpeedMin";
        const string EasyFallingSpeedMaxKey = "EasyFallingSpeedMax";
        const string MediumFallingSpeedMinKey = "MediumFallingSpeedMin";
        const string MediumFallingSpeedMaxKey = "MediumFallingSpeedMax";
        const string HardFallingSpeedMinKey = "HardFallingSpeedMin";
        const string HardFallingSpeedMaxKey = "HardFallingSpeedMax";
        const string InsaneFallingSpeedMinKey = "InsaneFallingSpeedMin";
        const string InsaneFallingSpeedMaxKey = "InsaneFallingSpeedMax";
        const string SpeedChangeTimeIntervalKey = "SpeedChangeTimeInterval";

        const string MediumBeginTimeMinKey = "MediumBeginTimeMin";
        const string MediumBeginTimeMaxKey = "MediumBeginTimeMax";
        const string HardBeginTimeMinKey = "HardBeginTimeMin";
        const string HardBeginTimeMaxKey = "HardBeginTimeMax";
        const string InsaneBeginTimeMinKey = "InsaneBeginTimeMin";
        const string InsaneBeginTimeMaxKey = "InsaneBeginTimeMax";

        const float MaxIconDistance = 15f;

        #region Public Fields

        /// <summary>
        /// Drawn once from the level's InitialSpeedMin to InitialSpeedMax; every Initialize
        /// restarts the target speed from it.
        /// </summary>
        [ReadOnly]
        public float InitialSpeed;
        /// <summary>
        /// Each difficulty's Min/Max pair bounds the random increment added to the target speed
        /// once per interval.
        /// </summary>
        [ReadOnly]
        public float EasyFallingSpeedMin;
        [ReadOnly]
        public float EasyFallingSpeedMax;
        [ReadOnly]
        public float MediumFallingSpeedMin;
        [ReadOnly]
        public float MediumFallingSpeedMax;
        [ReadOnly]
        public float HardFallingSpeedMin;
        [ReadOnly]
        public float HardFallingSpeedMax;
        [ReadOnly]
        public float InsaneFallingSpeedMin;
        [ReadOnly]
        public float InsaneFallingSpeedMax;
        /// <summary>
        /// Seconds between speed increments, read from the SpeedChangeTimeInterval key.
        /// </summary>
        [ReadOnly]
        public float SpeedChangeAmountInterval;
        /// <summary>
        /// Written every frame of a running level; this class itself never moves the object
        /// vertically.
        /// </summary>
        public GameValue FallingSpeed;
        public KillMethod CharacterKillMethod;
        public float InitialPosY;
        public AudioSource AudioSource;
        public AudioClip HitCharacterSound;
        public TextAsset JsonTextAsset;

        #endregion

        #region Data

        /// <summary>
        /// Accumulated target speed before catch-up and screen scaling; it starts at InitialSpeed
        /// and grows by one random draw per interval.
        /// </summary>
        float _targetedFallingSpeed;
        /// <summary>
        /// Time.time of the last increment; resetting it in Initialize makes the first increment
        /// come one interval after initialization.
        /// </summary>
        float _lastSpeedChangeTime;
        /// <summary>
        /// Extra speed added to the target; it stays 0 for the first 3 seconds of a level and
        /// whenever the player is within 5 units.
        /// </summary>
        float _catchUpSpeed;
        /// <summary>
        /// Screen ratio divided by 16:9, so it is 1 on a 16:9 screen and, e.g., about 1.125 for a
        /// ratio of 2.
        /// </summary>
        float _fallingSpeedMultipler;

        #endregion

        public enum KillMethod
        {
            Hit,
            Absorb,
            NoEffect
        }

        /// <summary>
        /// Level data is loaded here, not in Initialize, so Initialize only resets runtime state
        /// from values that are already loaded.
        /// </summary>
        protected override void FirstTimeInitialize()
        {
            base.FirstTimeInitialize();

            LoadInfoFromJson();
        }

        /// <summary>
        /// Every key is looked up under the object named by the current level number as a string,
        /// e.g. level 3 reads rootNode["3"]. The begin-time ranges are not kept on this class; they
        /// are written as ints onto GameplayLevelManager.
        /// </summary>
        void LoadInfoFromJson()
        {
            var rootNode = JSON.Parse(JsonTextAsset.text);

            // Unity's float Random.Range includes both ends, so InitialSpeed lies in [min, max].
            InitialSpeed = UnityEngine.Random.Range(rootNode[GameplayLevelManager.Instance.Level.ToString()][InitialSpeedMinKey].AsFloat,
                                                    rootNode[GameplayLevelManager.Instance.Level.ToString()][InitialSpeedMaxKey].AsFloat);

            EasyFallingSpeedMin = rootNode[GameplayLevelManager.Instance.Level.ToString()][EasyFallingSpeedMinKey].AsFloat;
            EasyFallingSpeedMax = rootNode[GameplayLevelManager.Instance.Level.ToString()][EasyFallingSpeedMaxKey].AsFloat;
            MediumFallingSpeedMin = rootNode[GameplayLevelManager.Instance.Level.ToString()][MediumFallingSpeedMinKey].AsFloat;
            MediumFallingSpeedMax = rootNode[GameplayLevelManager.Instance.Level.ToString()][MediumFallingSpeedMaxKey].AsFloat;
            HardFallingSpeedMin = rootNode[GameplayLevelManager.Instance.Level.ToString()][HardFallingSpeedMinKey].AsFloat;
            HardFallingSpeedMax = rootNode[GameplayLevelManager.Instance.Level.ToString()][HardFallingSpeedMaxKey].AsFloat;
            InsaneFallingSpeedMin = rootNode[GameplayLevelManager.Instance.Level.ToString()][InsaneFallingSpeedMinKey].AsFloat;
            InsaneFallingSpeedMax = rootNode[GameplayLevelManager.Instance.Level.ToString()][InsaneFallingSpeedMaxKey].AsFloat;
            SpeedChangeAmountInterval = rootNode[GameplayLevelManager.Instance.Level.ToString()][SpeedChangeTimeIntervalKey].AsFloat;

            GameplayLevelManager.Instance.MediumBeginTimeMin = rootNode[GameplayLevelManager.Instance.Level.ToString()][MediumBeginTimeMinKey].AsInt;
            GameplayLevelManager.Instance.MediumBeginTimeMax = rootNode[GameplayLevelManager.Instance.Level.ToString()][MediumBeginTimeMaxKey].AsInt;
            GameplayLevelManager.Instance.HardBeginTimeMin = rootNode[GameplayLevelManager.Instance.Level.ToString()][HardBeginTimeMinKey].AsInt;
            GameplayLevelManager.Instance.HardBeginTimeMax = rootNode[GameplayLevelManager.Instance.Level.ToString()][HardBeginTimeMaxKey].AsInt;
            GameplayLevelManager.Instance.InsaneBeginTimeMin = rootNode[GameplayLevelManager.Instance.Level.ToString()][InsaneBeginTimeMinKey].AsInt;
            GameplayLevelManager.Instance.InsaneBeginTimeMax = rootNode[GameplayLevelManager.Instance.Level.ToString()][InsaneBeginTimeMaxKey].AsInt;
        }

        protected override void Initialize()
        {
            // Computed per Initialize from the current screen ratio, e.g. 2 / 1.778 ≈ 1.125 makes
            // the hazard fall 12.5% faster than on 16:9.
            _fallingSpeedMultipler = ScaleConstant.CurrentScreenRatio / ScaleConstant.StandardScreenRatio;
            _lastSpeedChangeTime = Time.time;
            _targetedFallingSpeed = InitialSpeed;
            _catchUpSpeed = 0f;
        }

        protected override void Deinitialize()
        {
        }

        /// <summary>
        /// Sound runs first, even when paused or outside a level, so the pitch can drop to 0. Speed
        /// work and clamping run only in a running, unpaused level. Target and catch-up are updated
        /// before their sum is written, so the written speed reflects this frame's values.
        /// </summary>
        protected virtual void Update()
        {
            UpdateMovingSoundPitch();

            if (!GameplayLevelManager.Instance.LevelInProcess || GameManager.GameIsPaused)
                return;

            UpdateFallingSpeed();
            UpdateCatchUpSpeed();
            UpdateFallingSpeedToTargetedSpeed();

            ClampPosition();
        }

        /// <summary>
        /// Keeps x within [-0.3, 0.3] and leaves y and z unchanged.
        /// </summary>
        void ClampPosition()
        {
            if (transform.position.x > 0.3f)
                transform.position = new Vector3(0.3f, transform.position.y, transform.position.z);
            if (transform.position.x < -0.3f)
                transform.position = new Vector3(-0.3f, transform.position.y, transform.position.z);
        }

        /// <summary>
        /// Before 3 seconds into the level the previous value is kept, which is 0 after Initialize.
        /// After that, with distance d, a d above 5 gives the eased value of min(d/10, 1) times 10;
        /// d = 7 feeds 0.7, and any d of 10 or more feeds 1. Within 5 units it is 0.
        /// </summary>
        void UpdateCatchUpSpeed()
        {
            float playerCharacterY = GameplayLevelManager.Instance.PlayerCharacterGameObject.transform.position.y;
            float distanceToPlayer = Mathf.Abs(playerCharacterY - transform.position.y);

            if (GameplayLevelManager.Instance.SecondsSinceLevelStarted > 3f)
            {
                _catchUpSpeed = distanceToPlayer > 5
                                    ? Easing.EaseIn(Mathf.Min(distanceToPlayer / 10f, 1f), EasingType.Linear) * 10f
                                    : 0f;
            }
        }

        void UpdateFallingSpeed()
        {
            // Increments happen at most once per interval. Because the timer resets to the current
            // time rather than adding the interval, late frames push later increments back
            // slightly. With an interval of 4 the target rises at roughly 4, 8 and 12 seconds
            // after Initialize.
            if (Time.time - _lastSpeedChangeTime < SpeedChangeAmountInterval)
                return;

            _lastSpeedChangeTime = Time.time;

            // Any difficulty outside these four adds nothing, but the timer has already been
            // reset.
            switch (GameplayLevelManager.Instance.CurrentDifficulty)
            {
                case GameplayLevelManager.LevelDifficulty.Easy:
                    _targetedFallingSpeed += UnityEngine.Random.Range(EasyFallingSpeedMin,
                                                                      EasyFallingSpeedMax);
                    break;
                case GameplayLevelManager.LevelDifficulty.Medium:
                    _targetedFallingSpeed += UnityEngine.Random.Range(MediumFallingSpeedMin,
                                                                      MediumFallingSpeedMax);
                    break;
                case GameplayLevelManager.LevelDifficulty.Hard:
                    _targetedFallingSpeed += UnityEngine.Random.Range(HardFallingSpeedMin,
                                                                      HardFallingSpeedMax);
                    break;
                case GameplayLevelManager.LevelDifficulty.Insane:
                    _targetedFallingSpeed += UnityEngine.Random.Range(InsaneFallingSpeedMin,
                                                                      InsaneFallingSpeedMax);
                    break;
            }
        }

        void UpdateFallingSpeedToTargetedSpeed()
        {
            // Writes the sum times the screen multiplier, e.g. a target of 6 plus a catch-up of 2
            // on a 1.125 screen gives 9.
            if (!Mathf.Approximately((_targetedFallingSpeed + _catchUpSpeed) * _fallingSpeedMultipler, FallingSpeed.Value))
                FallingSpeed.Value = (_targetedFallingSpeed + _catchUpSpeed) * _fallingSpeedMultipler;
        }

        /// <summary>
        /// The player character's collision with this object kills it unless the kill method is NoEffect.
        /// </summary>
        [GameScriptEvent(GameScriptEvent.OnPlayerCharacterEnterFallingObjectCollision)]
        public void OnPlayerCharacterEnterFallingObjectCollision(GameObject playerCharacter)
        {
            if (CharacterKillMethod != KillMethod.NoEffect)
                TriggerGameEvent(GameEvent.OnPlayerCharacterDie);
        }

        /// <summary>
        /// A platform this object's trigger finder finds hears that the falling object entered it.
        /// </summary>
        [GameScriptEvent(GameScriptEvent.OnTargetFoundTriggerEnter)]
        public void OnTargetFoundTriggerEnter(Collider2D col)
        {
            col.gameObject.TriggerGameScriptEvent(GameScriptEvent.OnFallingObjectEnterPlatform, gameObject);
        }

        /// <summary>
        /// Hands HitCharacterSound to PlaySoundEffect when the player character dies.
        /// </summary>
        [GameEvent(GameEvent.OnPlayerCharacterDie)]
        public void OnPlayerCharacterDie()
        {
            this.PlaySoundEffect(HitCharacterSound);
        }

        /// <summary>
        /// The pitch is 0 when the level is not running or the game is paused; otherwise it is
        /// 5 / distance clamped to [0.3, 0.8]. For example, 10 units gives 0.5, 20 gives 0.3 after
        /// clamping 0.25, and 5 or closer gives 0.8. At distance 0 the previous pitch is kept,
        /// which avoids dividing by zero.
        /// </summary>
        void UpdateMovingSoundPitch()
        {
            if (!GameplayLevelManager.Instance.LevelInProcess || GameManager.GameIsPaused)
            {
                AudioSource.pitch = 0f;
                return;
            }

            float distaceToCharacter = Mathf.Abs(GameplayLevelManager.Instance.PlayerCharacterGameObject.transform.position.y - transform.position.y);
            if (distaceToCharacter > 0f)
                AudioSource.pitch = Mathf.Clamp(5f / distaceToCharacter, 0.3f, 0.8f);
        }
    }
}
