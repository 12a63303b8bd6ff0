/*
 * Loads stored progress into private fields once, when the component initializes, and then answers
 * reads from those fields. Each setter updates both the field and EncryptedPlayerPrefs, and most
 * then call PlayerPrefs.Save. Lists of unlocked characters and levels are stored as a count plus
 * numbered keys. Best scores are cached only for unlocked levels. Free-gift timing asks a list of
 * clock URLs in turn through coroutines and reports the outcome to a caller's callback. Loading
 * order matters: the unlocked lists must be read before best records and before the first-run auto
 * unlocks, which both use them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Constants;
using Assets.Scripts.GameScripts.GameLogic;
using Assets.Scripts.Utility;
using UnityEngine;

namespace Assets.Scripts.Managers
{
    /// <summary>
    /// Scene component reached through the static Instance. After Initialize it is kept across
    /// scene loads, and its cached fields are the values the rest of the game reads.
    /// </summary>
    public class PlayerPrefManager : GameLogic
    {
        /// <summary>
        /// Sentinel year meaning no free-gift open time is known. UpdateFreeGift compares the
        /// cached time's year against it to pick its branch.
        /// </summary>
        private const int DefaultDateTimeYear = 1992;

        /// <summary>
        /// These strings are the names that data is saved under, so renaming one leaves players'
        /// existing values stored under the old name. CurrentRewardScoreKey's value ends in "Key"
        /// and has to stay exactly as written.
        /// </summary>
        private const string FirstTimeOpenAppKey = "FirstTimeOpenApp";
        private const string QuitedInFirstTimeExperienceKey = "QuitedInFirstTimeExperience";
        private const string TutorialPlayedKey = "TutorialPlayed";
        private const string AppRatedKey = "AppRated";
        private const string AppFacebookLikedKey = "AppFacebookLiked";
        private const string AppTwitterLikedKey = "AppTwitterLiked";
        private const string AppGooglePlusLikedKey = "AppGooglePlusLiked";
        private const string AppFacebookSharedKey = "AppFacebookShared";
        private const string AppTwitterSharedKey = "AppTwitterShared";
        private const string AppGooglePlusSharedKey = "AppGooglePlusShared";
        private const string GotFirstTimeOnlyFreeGiftOneKey = "GotFirstTimeOnlyFreeGiftOne";
        private const string GotFirstTimeOnlyFreeGiftTwoKey = "GotFirstTimeOnlyFreeGiftTwo";
        private const string CurrentLanguageKey = "CurrentLanguage";
        private const string TotalNonFreeGiftOpenedKey = "TotalNonFreeGiftOpened";
        private const string TotalFreeGiftOpenedKey = "TotalFreeGiftOpened";
        /// <summary>
        /// Unlocked lists use a count key plus numbered keys. UnlockedCharacterNumber holds N, and
        /// UnlockedCharacter1 through UnlockedCharacterN hold enum names.
        /// </summary>
        private const string UnlockedCharacterNumberKey = "UnlockedCharacterNumber";
        private const string UnlockedCharacterKey = "UnlockedCharacter";
        private const string UnlockedLevelNumberKey = "UnlockedLevelNumber";
        private const string UnlockedLevelKey = "UnlockedLevel";
        /// <summary>
        /// A level's score key is this prefix followed by the level's int value, so a level whose
        /// value is 3 is saved under LevelScore3.
        /// </summary>
        private const string LevelScoreKey = "LevelScore";
        private const string CurrentFreeGiftNumberKey = "CurrentFreeGiftNumber";
        /// <summary>
        /// The last gift open time is stored as six separate ints. A stored year of 0 is read as
        /// nothing stored.
        /// </summary>
        private const string LastOpenFreeGiftTimeYearKey = "LastOpenFreeGiftTimeYear";
        private const string LastOpenFreeGiftTimeMonthKey = "LastOpenFreeGiftTimeMonth";
        private const string LastOpenFreeGiftTimeDayKey = "LastOpenFreeGiftTimeDay";
        private const string LastOpenFreeGiftTimeHourKey = "LastOpenFreeGiftTimeHour";
        private const string LastOpenFreeGiftTimeMinuteKey = "LastOpenFreeGiftTimeMinute";
        private const string LastOpenFreeGiftTimeSecondKey = "LastOpenFreeGiftTimeSecond";
        private const string CoinAmountKey = "CoinAmount";
        private const string GamePlayedCountKey = "GamePlayedCount";
        private const string TotalAppOpenedTimeKey = "TotalAppOpenedTime";
        private const string CurrentRewardScoreKey = "CurrentRewardScoreKey";
        private const string FirstRewardBoostUsedKey = "FirstRewardBoostUsed";
        private const string SecondRewardBoostUsedKey = "SecondRewardBoostUsed";
        private const string ThirdRewardBoostUsedKey = "ThirdRewardBoostUsed";
        private const string LastPlayedTimeKey = "LastPlayedTime";

        /// <summary>
        /// Interval between free gifts: 7200 seconds, which is two hours. TimeToNextFreeGift
        /// subtracts the elapsed seconds from it.
        /// </summary>
        private const int FreeGiftTimeSecond = 7200;
        private const int MaxFreeGift = 1;

        /// <summary>
        /// Tried in order. A later URL is used only when every earlier one failed or returned an
        /// unusable first line.
        /// </summary>
        private static readonly List<string> GetCurrentTimePhpUrls = new List<string>
        {
            @"http://clock1.example/current.php",
            @"http://clock2.example/current.php",
        };

        private static readonly List<GameConstants.PlayerCharacter> SecretPlayerCharacters = new List<GameConstants.PlayerCharacter>
        {
        };

        /// <summary>
        /// Inspector values, applied by DebugPrefUpdate only when Cheat is set.
        /// </summary>
        public int StartingCoinIncreaseAmount;
        public List<GameConstants.PlayerCharacter> StartingUnlockedCharacters;
        public List<GameConstants.Level> StartingUnlockedLevels;
        public bool Cheat;

        /// <summary>
        /// Ticks taken from DateTime.Now, which is local time, of the play before the one
        /// SetLastPlayTime last saved.
        /// </summary>
        private long _lastPlayTime;
        private int _currentRewardScore;

        // Cache on PlayerPrefs to avoid unnecessary call
        private Dictionary<GameConstants.Level, int> _levelBestRecordCache = new Dictionary<GameConstants.Level, int>();

        /// <summary>
        /// Session copies of one-way flags. A getter returns true once either the field or the
        /// stored value is set, and a setter sets both, so a flag never returns to false while the
        /// app runs.
        /// </summary>
        private bool
            _tutorialPlayed,
            _firstTimeOnlyFreeGiftOneGot,
            _firstTimeOnlyFreeGiftTwoGot,
            _appRated,
            _facebookLiked,
            _twitterLiked,
            _googlePlusLiked,
            _facebookShared,
            _twitterShared,
            _googleShared;

        private int _totalFreeGiftOpened;
        private DateTime _lastOpenFreeGiftTime;
        /// <summary>
        /// Seconds from _lastOpenFreeGiftTime to the time a clock server reported. It is -1 while a
        /// request started by UpdateLastOpenFreeGiftPastedSeconds is still pending.
        /// </summary>
        private int _lastOpenFreeGiftPastedSeconds;
        /// <summary>
        /// Count of gifts waiting to be opened. It is mirrored to CurrentFreeGiftNumberKey on every
        /// change.
        /// </summary>
        private int _freeGiftNumber;
        /// <summary>
        /// Filled from storage by CachePlayerPrefs and null before Initialize. Unlock and lookup
        /// methods therefore depend on Initialize having run.
        /// </summary>
        private List<GameConstants.PlayerCharacter> _unlockedCharacters;
        private List<GameConstants.Level> _unlockedLevels;
        private int _coinAmount;

        public bool IsCharacterSecret(GameConstants.PlayerCharacter character)
        {
            return SecretPlayerCharacters.Contains(character);
        }

        /// <summary>
        /// Override of the GameLogic hook. DontDestroyOnLoad keeps this object, and its caches,
        /// alive across scene loads.
        /// </summary>
        protected override void Initialize()
        {
            DontDestroyOnLoad(gameObject);
            CachePlayerPrefs();

            // DebugPrefUpdate runs on every initialization while Cheat is set, so
            // StartingCoinIncreaseAmount is added and saved again at each launch: an amount of 100
            // over three launches gives 300 extra coins.
            if (Cheat)
            {
                DebugPrefUpdate();
            }
        }

        private void DebugPrefUpdate()
        {
            ChangeCoinAmountBy(StartingCoinIncreaseAmount);
            if (StartingUnlockedCharacters != null)
            {
                // UnlockNewCharacter skips entries that are already unlocked, so repeating this on
                // later launches adds nothing.
                StartingUnlockedCharacters.ForEach(UnlockNewCharacter);
            }
            if (StartingUnlockedLevels != null)
            {
                StartingUnlockedLevels.ForEach(UnlockNewLevel);
            }
        }

        /// <summary>
        /// CacheLevelBestRecords iterates _unlockedLevels, so CacheUnlockedLevels must run before
        /// it. FirstTimeAutoUnlock checks and appends to both lists, so it runs after they are
        /// loaded.
        /// </summary>
        private void CachePlayerPrefs()
        {
            CacheUnlockedCharacters();
            CacheUnlockedLevels();
            CacheLevelBestRecords();
            CacheCoinAmount();
            CacheFreeGiftNumber();
            _totalFreeGiftOpened = EncryptedPlayerPrefs.GetInt(TotalFreeGiftOpenedKey, 0);
            CacheLastOpenFreeGiftTime();
            FirstTimeAutoUnlock();
            // Ticks are stored as a string. When the key is absent, the current ticks are the
            // default, so a first read returns roughly now. Convert.ToInt64 throws if the stored
            // string is not a whole number.
            _lastPlayTime = Convert.ToInt64(EncryptedPlayerPrefs.GetString(LastPlayedTimeKey, DateTime.Now.Ticks.ToString()));
            _currentRewardScore = EncryptedPlayerPrefs.GetInt(CurrentRewardScoreKey, 0);
        }

        protected override void Deinitialize()
        {

        }

        /// <summary>
        /// Adds this session's Time.time, the seconds since startup, to the stored total. Only at
        /// this point is the app marked as opened, so FirstTimeOpenApp stays true through the
        /// entire first session.
        /// </summary>
        protected void OnApplicationQuit()
        {
            IncreaseTotalAppOpenedTime(Time.time);
            EncryptedPlayerPrefs.SetInt(FirstTimeOpenAppKey, 1);
            // The language is saved as its enum name, and GetCurrentLanguage reads it back.
            EncryptedPlayerPrefs.SetString(CurrentLanguageKey, LocalizationManager.Instance.CurrentLanguage.ToString());
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Saving when focus is lost means pending writes reach disk even if the process ends in
        /// the background without reaching OnApplicationQuit.
        /// </summary>
        protected void OnApplicationFocus(bool focusStatus)
        {
            if (!focusStatus) {
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// Saves now, while the field keeps the previous play's time, so the score screen at the
        /// end of this run can tell how long the player was away. GetLastPlayTime returns the field.
        /// </summary>
        public void SetLastPlayTime()
        {
            _lastPlayTime = Convert.ToInt64(EncryptedPlayerPrefs.GetString(LastPlayedTimeKey, DateTime.Now.Ticks.ToString()));
            EncryptedPlayerPrefs.SetString(LastPlayedTimeKey, System.DateTime.Now.Ticks.ToString());
        }

        public long GetLastPlayTime()
        {
            return _lastPlayTime;
        }

        /// <summary>
        /// The boost flags are read from storage on every call, with no cached field. A stored 1
        /// means used, and nothing here resets it to unused.
        /// </summary>
        public bool GetFirstRewardBoostUsed()
        {
            return EncryptedPlayerPrefs.GetInt(FirstRewardBoostUsedKey, 0) == 1;
        }

        public void SetFirstRewardBoostUsed()
        {
            EncryptedPlayerPrefs.SetInt(FirstRewardBoostUsedKey, 1);
        }

        public bool GetSecondRewardBoostUsed()
        {
            return EncryptedPlayerPrefs.GetInt(SecondRewardBoostUsedKey, 0) == 1;
        }

        public void SetSecondRewardBoostUsed()
        {
            EncryptedPlayerPrefs.SetInt(SecondRewardBoostUsedKey, 1);
        }

        public bool GetThirdRewardBoostUsed()
        {
            return EncryptedPlayerPrefs.GetInt(ThirdRewardBoostUsedKey, 0) == 1;
        }

        public void SetThirdRewardBoostUsed()
        {
            EncryptedPlayerPrefs.SetInt(ThirdRewardBoostUsedKey, 1);
        }

        public bool QuitedInFirstTimeExperience()
        {
            return EncryptedPlayerPrefs.GetInt(QuitedInFirstTimeExperienceKey, 0) == 1;
        }

        public void SetQuitedInFirstTimeExperience()
        {
            EncryptedPlayerPrefs.SetInt(QuitedInFirstTimeExperienceKey, 1);
        }

        /// <summary>
        /// The stored total covers past sessions only, because OnApplicationQuit adds the session
        /// time at exit. Adding Time.time gives a live figure: 600 stored plus 45.5 seconds this
        /// session returns 645.5.
        /// </summary>
        public float GetTotalAppOpenedTime()
        {
            return EncryptedPlayerPrefs.GetFloat(TotalAppOpenedTimeKey, 0) + Time.time;
        }

        public int GetCurrentRewardScore()
        {
            return _currentRewardScore;
        }

        public void SetCurrentRewardScore(int score)
        {
            _currentRewardScore = score;
            EncryptedPlayerPrefs.SetInt(CurrentRewardScoreKey, score);
        }

        /// <summary>
        /// Reads the stored float, adds to it and writes it back. Passing Time.time here during a
        /// session would count that session twice once OnApplicationQuit adds it again.
        /// </summary>
        public void IncreaseTotalAppOpenedTime(float time)
        {
            EncryptedPlayerPrefs.SetFloat(TotalAppOpenedTimeKey, EncryptedPlayerPrefs.GetFloat(TotalAppOpenedTimeKey, 0) + time);
        }

        public void IncreaseGamePlayedCount()
        {
            EncryptedPlayerPrefs.SetInt(GamePlayedCountKey, GetGamePlayedCount() + 1);
        }

        public int GetGamePlayedCount()
        {
            return EncryptedPlayerPrefs.GetInt(GamePlayedCountKey, 0);
        }

        /// <summary>
        /// Defaults to English when nothing was saved. StringToEnum turns the saved name back into
        /// the enum.
        /// </summary>
        public LocalizationManager.Language GetCurrentLanguage()
        {
            return EncryptedPlayerPrefs.GetString(CurrentLanguageKey, "English").StringToEnum<LocalizationManager.Language>();
        }

        public bool TutorialPlayed()
        {
            return _tutorialPlayed || EncryptedPlayerPrefs.GetInt(TutorialPlayedKey) == 1;
        }

        public void SetTutorialPlayed()
        {
            EncryptedPlayerPrefs.SetInt(TutorialPlayedKey, 1);
            _tutorialPlayed = true;
        }

        /// <summary>
        /// Returns true until the first OnApplicationQuit stores 1 under FirstTimeOpenAppKey.
        /// </summary>
        public bool FirstTimeOpenApp()
        {
            return EncryptedPlayerPrefs.GetInt(FirstTimeOpenAppKey) == 0;
        }

        /// <summary>
        /// The one-time gift setters save immediately, so the flag is on disk together with the
        /// incremented gift count.
        /// </summary>
        public void SetFirstTimeOnlyFreeGiftOne()
        {
            EncryptedPlayerPrefs.SetInt(GotFirstTimeOnlyFreeGiftOneKey, 1);
            _firstTimeOnlyFreeGiftOneGot = true;
            PlayerPrefs.Save();
        }

        public bool FirstTimeOnlyFreeGiftOneGot()
        {
            return _firstTimeOnlyFreeGiftOneGot || EncryptedPlayerPrefs.GetInt(GotFirstTimeOnlyFreeGiftOneKey) == 1;
        }

        public void SetFirstTimeOnlyFreeGiftTwo()
        {
            EncryptedPlayerPrefs.SetInt(GotFirstTimeOnlyFreeGiftTwoKey, 1);
            _firstTimeOnlyFreeGiftTwoGot = true;
            PlayerPrefs.Save();
        }

        public bool FirstTimeOnlyFreeGiftTwoGot()
        {
            return _firstTimeOnlyFreeGiftTwoGot || EncryptedPlayerPrefs.GetInt(GotFirstTimeOnlyFreeGiftTwoKey) == 1;
        }

        public void SetRateApp()
        {
            EncryptedPlayerPrefs.SetInt(AppRatedKey, 1);
            _appRated = true;
            PlayerPrefs.Save();
        }

        public bool AppRated()
        {
            return _appRated || EncryptedPlayerPrefs.GetInt(AppRatedKey) == 1;
        }

        public void SetFacebookLiked()
        {
            EncryptedPlayerPrefs.SetInt(AppFacebookLikedKey, 1);
            _facebookLiked = true;
            PlayerPrefs.Save();
        }

        public bool FacebookLiked()
        {
            return _facebookLiked || EncryptedPlayerPrefs.GetInt(AppFacebookLikedKey) == 1;
        }

        public void SetTwitterLiked()
        {
            EncryptedPlayerPrefs.SetInt(AppTwitterLikedKey, 1);
            _twitterLiked = true;
            PlayerPrefs.Save();
        }

        public bool TwitterLiked()
        {
            return _twitterLiked || EncryptedPlayerPrefs.GetInt(AppTwitterLikedKey) == 1;
        }

        public void SetGooglePlusLiked()
        {
            EncryptedPlayerPrefs.SetInt(AppGooglePlusLikedKey, 1);
            _googlePlusLiked = true;
            PlayerPrefs.Save();
        }

        public bool GooglePlusLiked()
        {
            return _googlePlusLiked || EncryptedPlayerPrefs.GetInt(AppGooglePlusLikedKey) == 1;
        }

        public void SetFacebookShared()
        {
            EncryptedPlayerPrefs.SetInt(AppFacebookSharedKey, 1);
            _facebookShared = true;
            PlayerPrefs.Save();
        }

        public bool FacebookShared()
        {
            return _facebookShared || EncryptedPlayerPrefs.GetInt(AppFacebookSharedKey) == 1;
        }

        public void SetTwitterShared()
        {
            EncryptedPlayerPrefs.SetInt(AppTwitterSharedKey, 1);
            _twitterShared = true;
            PlayerPrefs.Save();
        }

        public bool TwitterShared()
        {
            return _twitterShared || EncryptedPlayerPrefs.GetInt(AppTwitterSharedKey) == 1;
        }

        public void SetGooglePlusShared()
        {
            EncryptedPlayerPrefs.SetInt(AppGooglePlusSharedKey, 1);
            _googleShared = true;
            PlayerPrefs.Save();
        }

        public bool GooglePlusShared()
        {
            return _googleShared || EncryptedPlayerPrefs.GetInt(AppGooglePlusSharedKey) == 1;
        }

        /// <summary>
        /// Only unlocked levels are loaded. Any other level reads as 0 in GetLevelBestRecord until
        /// UpdateLevelBestRecord adds it.
        /// </summary>
        private void CacheLevelBestRecords()
        {
            _levelBestRecordCache = new Dictionary<GameConstants.Level, int>();
            foreach (var level in _unlockedLevels)
            {
                _levelBestRecordCache.Add(level, EncryptedPlayerPrefs.GetInt(LevelScoreKey + (int)level));
            }
        }

        public int GetLevelBestRecord(GameConstants.Level level)
        {
            if (!_levelBestRecordCache.ContainsKey(level))
            {
                return 0;
            }
            return _levelBestRecordCache[level];
        }

        /// <summary>
        /// Returns true when the score was stored as a new best. A level with no cached entry
        /// accepts any score; otherwise the score must strictly beat the cached one. With 120
        /// cached, a score of 150 is stored and returns true, while a score of 120 returns false.
        /// </summary>
        public bool UpdateLevelBestRecord(GameConstants.Level level, int score)
        {
            if (!_levelBestRecordCache.ContainsKey(level))
            {
                _levelBestRecordCache.Add(level, score);
                EncryptedPlayerPrefs.SetInt(LevelScoreKey + (int)level, score);
                PlayerPrefs.Save();
                return true;
            }
            if (score > _levelBestRecordCache[level])
            {
                _levelBestRecordCache[level] = score;
                EncryptedPlayerPrefs.SetInt(LevelScoreKey + (int)level, score);
                PlayerPrefs.Save();
                return true;
            }
            return false;
        }

        /// <summary>
        /// The callback receives true only when a clock server returned a parsable time, by way of
        /// UpdateLastOpenFreeGiftPastedSeconds. Every other path calls it with false before this
        /// method returns.
        /// </summary>
        public void UpdateFreeGift(Action<bool> onFreeGiftUpdateFinished)
        {
            // For each missing one-time gift, the waiting count goes up by one and the gift's flag
            // is set. Both are saved, so a restart does not grant that gift again.
            if (!FirstTimeOnlyFreeGiftOneGot() || !FirstTimeOnlyFreeGiftTwoGot())
            {
                if (!FirstTimeOnlyFreeGiftOneGot())
                {
                    IncrementCurrentFreeGiftNumber();
                    SetFirstTimeOnlyFreeGiftOne();
                }
                if (!FirstTimeOnlyFreeGiftTwoGot())
                {
                    IncrementCurrentFreeGiftNumber();
                    SetFirstTimeOnlyFreeGiftTwo();
                }
                onFreeGiftUpdateFinished(false);
            }
            else if (GetLastOpenFreeGiftTime().Year != DefaultDateTimeYear)
            {
                // A time is recorded. When the waiting count is below MaxFreeGift, the elapsed
                // time is fetched so the caller can decide whether another gift is due.
                var i = GetCurrentFreeGiftNumber();

                if (i < MaxFreeGift)
                {
                    UpdateLastOpenFreeGiftPastedSeconds(onFreeGiftUpdateFinished);
                }
                else
                {
                    onFreeGiftUpdateFinished(false);
                }
            }
            else
            {
                // No time is recorded: the caller is told false first, and then a clock request
                // starts in the background.
                onFreeGiftUpdateFinished(false);
                UpdateLastOpenFreeGiftTimeToNow();
            }
        }

        /// <summary>
        /// The count and the total change at once, while the time refresh runs as a coroutine and
        /// finishes later.
        /// </summary>
        public void OpenFreeGift()
        {
            IncreaseTotalFreeGiftOpened();
            DecrementCurrentFreeGiftNumber();
            UpdateLastOpenFreeGiftTimeToNow();
        }

        public void IncreaseTotalFreeGiftOpened()
        {
            _totalFreeGiftOpened = EncryptedPlayerPrefs.GetInt(TotalFreeGiftOpenedKey, 0);
            _totalFreeGiftOpened++;
            EncryptedPlayerPrefs.SetInt(TotalFreeGiftOpenedKey, _totalFreeGiftOpened);
            PlayerPrefs.Save();
        }

        public int TotalFreeGiftOpened()
        {
            return _totalFreeGiftOpened;
        }

        /// <summary>
        /// DateTime's constructor throws on out-of-range parts, so a nonzero stored year with
        /// missing or zero month or day keys fails here.
        /// </summary>
        private void CacheLastOpenFreeGiftTime()
        {
            if (EncryptedPlayerPrefs.GetInt(LastOpenFreeGiftTimeYearKey) != 0)
            {
                _lastOpenFreeGiftTime = new DateTime(EncryptedPlayerPrefs.GetInt(LastOpenFreeGiftTimeYearKey), EncryptedPlayerPrefs.GetInt(LastOpenFreeGiftTimeMonthKey), EncryptedPlayerPrefs.GetInt(LastOpenFreeGiftTimeDayKey), EncryptedPlayerPrefs.GetInt(LastOpenFreeGiftTimeHourKey), EncryptedPlayerPrefs.GetInt(LastOpenFreeGiftTimeMinuteKey), EncryptedPlayerPrefs.GetInt(LastOpenFreeGiftTimeSecondKey));
            }
            else
            {
                _lastOpenFreeGiftTime = new DateTime(DefaultDateTimeYear, 1, 1, 1, 1, 1);
            }
        }

        private DateTime GetLastOpenFreeGiftTime()
        {
            return _lastOpenFreeGiftTime;
        }

        private void UpdateLastOpenFreeGiftTimeToNow()
        {
            _lastOpenFreeGiftTime = new DateTime(DefaultDateTimeYear, 1, 1, 1, 1, 1);
            StartCoroutine(UpdateLastOpenFreeGiftTimeToNowCoroutine());
        }

        /// <summary>
        /// Performs the same lookup as UpdateLastOpenFreeGiftPastedSecondsCoroutine, stores the
        /// server's time as the last open time and stops without a callback. If every server
        /// fails, the time stays unknown and _lastOpenFreeGiftPastedSeconds keeps its previous value.
        /// </summary>
        private IEnumerator UpdateLastOpenFreeGiftTimeToNowCoroutine()
        {
            foreach (string url in GetCurrentTimePhpUrls)
            {
                WWW www = new WWW(url);
                yield return www;

                if (string.IsNullOrEmpty(www.error))
                {
                    // Only the first line of the response is used. It must read
                    // year:month:day:hour:minute:second with six integer fields; otherwise the
                    // next URL is tried.
                    var timeLine = www.text.Split('\r', '\n').FirstOrDefault();
                    if (!string.IsNullOrEmpty(timeLine))
                    {
                        string[] timeValues = timeLine.Split(':');
                        if (timeValues.Count() == 6)
                        {
                            int parsedYear;
                            var parseYearResult = int.TryParse(timeValues[0], out parsedYear);

                            int parsedMonth;
                            var parseMonthResult = int.TryParse(timeValues[1], out parsedMonth);

                            int parsedDay;
                            var parseDayResult = int.TryParse(timeValues[2], out parsedDay);

                            int parsedHour;
                            var parseHourResult = int.TryParse(timeValues[3], out parsedHour);

                            int parsedMinute;
                            var parseMinuteResult = int.TryParse(timeValues[4], out parsedMinute);

                            int parsedSecond;
                            var parseSecondResult = int.TryParse(timeValues[5], out parsedSecond);

                            if (parseYearResult && parseMonthResult && parseDayResult && parseHourResult && parseMinuteResult && parseSecondResult)
                            {
                                _lastOpenFreeGiftTime = new DateTime(parsedYear, parsedMonth, parsedDay, parsedHour, parsedMinute, parsedSecond);
                                EncryptedPlayerPrefs.SetInt(LastOpenFreeGiftTimeYearKey, parsedYear);
                                EncryptedPlayerPrefs.SetInt(LastOpenFreeGiftTimeMonthKey, parsedMonth);
                                EncryptedPlayerPrefs.SetInt(LastOpenFreeGiftTimeDayKey, parsedDay);
                                EncryptedPlayerPrefs.SetInt(LastOpenFreeGiftTimeHourKey, parsedHour);
                                EncryptedPlayerPrefs.SetInt(LastOpenFreeGiftTimeMinuteKey, parsedMinute);
                                EncryptedPlayerPrefs.SetInt(LastOpenFreeGiftTimeSecondKey, parsedSecond);
                                PlayerPrefs.Save();
                                _lastOpenFreeGiftPastedSeconds = (int)(new DateTime(parsedYear, parsedMonth, parsedDay, parsedHour, parsedMinute, parsedSecond) - _lastOpenFreeGiftTime).TotalSeconds;
                                yield break;
                            }
                        }
                    }
                }
            }
        }

        private int GetLastOpenFreeGiftPastedSeconds()
        {
            return _lastOpenFreeGiftPastedSeconds;
        }

        /// <summary>
        /// The value -1 marks the elapsed time as unknown until the coroutine overwrites it. In the
        /// meantime TimeToNextFreeGift returns 7200 - (-1) = 7201.
        /// </summary>
        private void UpdateLastOpenFreeGiftPastedSeconds(Action<bool> onUpdateFinished)
        {
            _lastOpenFreeGiftPastedSeconds = -1;
            StartCoroutine(UpdateLastOpenFreeGiftPastedSecondsCoroutine(onUpdateFinished));
        }

        /// <summary>
        /// Each URL is awaited in turn with yield. A network error, an empty first line, the wrong
        /// field count or an unparsable number moves on to the next URL. onUpdateFinished is called
        /// with true on the first success, or with false once the list is exhausted.
        /// </summary>
        private IEnumerator UpdateLastOpenFreeGiftPastedSecondsCoroutine(Action<bool> onUpdateFinished)
        {
            foreach (string url in GetCurrentTimePhpUrls)
            {
                WWW www = new WWW(url);
                yield return www;

                if (string.IsNullOrEmpty(www.error))
                {
                    var timeLine = www.text.Split('\r', '\n').FirstOrDefault();
                    if (!string.IsNullOrEmpty(timeLine))
                    {
                        string[] timeValues = timeLine.Split(':');
                        if (timeValues.Count() == 6)
                        {
                            int parsedYear;
                            var parseYearResult = int.TryParse(timeValues[0], out parsedYear);

                            int parsedMonth;
                            var parseMonthResult = int.TryParse(timeValues[1], out parsedMonth);

                            int parsedDay;
                            var parseDayResult = int.TryParse(timeValues[2], out parsedDay);

                            int parsedHour;
                            var parseHourResult = int.TryParse(timeValues[3], out parsedHour);

                            int parsedMinute;
                            var parseMinuteResult = int.TryParse(timeValues[4], out parsedMinute);

                            int parsedSecond;
                            var parseSecondResult = int.TryParse(timeValues[5], out parsedSecond);

                            if (parseYearResult && parseMonthResult && parseDayResult && parseHourResult && parseMinuteResult && parseSecondResult)
                            {
                                // Elapsed seconds are truncated to int. The DateTime constructor
                                // throws on impossible parts such as month 13, and that ends the
                                // coroutine before any callback is made.
                                _lastOpenFreeGiftPastedSeconds = (int)(new DateTime(parsedYear, parsedMonth, parsedDay, parsedHour, parsedMinute, parsedSecond) - _lastOpenFreeGiftTime).TotalSeconds;

                                onUpdateFinished(true);
                                yield break;
                            }
                        }
                    }
                }
            }
            onUpdateFinished(false);
        }

        /// <summary>
        /// A positive result is the number of seconds still to wait, so 5400 elapsed gives 1800.
        /// Zero or a negative result means the interval has passed.
        /// </summary>
        public int TimeToNextFreeGift()
        {
            return FreeGiftTimeSecond - GetLastOpenFreeGiftPastedSeconds();
        }

        private void CacheFreeGiftNumber()
        {
            _freeGiftNumber = EncryptedPlayerPrefs.GetInt(CurrentFreeGiftNumberKey);
        }

        public int GetCurrentFreeGiftNumber()
        {
            return _freeGiftNumber;
        }

        /// <summary>
        /// Increment and decrement have no bounds and save at once, and the stored count mirrors
        /// _freeGiftNumber.
        /// </summary>
        public void IncrementCurrentFreeGiftNumber()
        {
            _freeGiftNumber++;
            EncryptedPlayerPrefs.SetInt(CurrentFreeGiftNumberKey, _freeGiftNumber);
            PlayerPrefs.Save();
        }

        public void DecrementCurrentFreeGiftNumber()
        {
            _freeGiftNumber--;
            EncryptedPlayerPrefs.SetInt(CurrentFreeGiftNumberKey, _freeGiftNumber);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Spends the price read from GameManager.Instance and records the purchase. That purchase
        /// count lives only in storage, with no cached field.
        /// </summary>
        public void OpenNonFreeGift()
        {
            ChangeCoinAmountBy(-GameManager.Instance.NonFreeGiftPrice);
            IncrementTotalNonFreeGiftOpenedNumber();
        }

        public int GetTotalNonFreeGiftOpenedNumber()
        {
            return EncryptedPlayerPrefs.GetInt(TotalNonFreeGiftOpenedKey);
        }

        public void IncrementTotalNonFreeGiftOpenedNumber()
        {
            var currentTotalNonFreeGiftOpenedNumber = GetTotalNonFreeGiftOpenedNumber();
            currentTotalNonFreeGiftOpenedNumber++;
            EncryptedPlayerPrefs.SetInt(TotalNonFreeGiftOpenedKey, currentTotalNonFreeGiftOpenedNumber);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Makes sure the default character, the default level and both Random entries are
        /// unlocked. Each unlock saves, so this writes only on the first run or when an entry is
        /// missing.
        /// </summary>
        private void FirstTimeAutoUnlock()
        {
            if (!IsCharacterUnlocked(GameConstants.PlayerCharacter.SillyChicken))
            {
                UnlockNewCharacter(GameConstants.PlayerCharacter.SillyChicken);
            }

            if (!IsCharacterUnlocked(GameConstants.PlayerCharacter.Random))
            {
                UnlockNewCharacter(GameConstants.PlayerCharacter.Random);
            }

            if (!IsLevelUnlocked(GameConstants.Level.DefaultLevel))
            {
                UnlockNewLevel(GameConstants.Level.DefaultLevel);
            }

            if (!IsLevelUnlocked(GameConstants.Level.Random))
            {
                UnlockNewLevel(GameConstants.Level.Random);
            }
        }

        /// <summary>
        /// Reads keys 1 through N. On a fresh install N is 0, so the list starts empty.
        /// StringToEnum converts each stored name back to the enum.
        /// </summary>
        private void CacheUnlockedCharacters()
        {
            _unlockedCharacters = new List<GameConstants.PlayerCharacter>();
            var unlockedCharacterNumber = EncryptedPlayerPrefs.GetInt(UnlockedCharacterNumberKey);
            for (var i = 0; i < unlockedCharacterNumber; i++)
            {
                _unlockedCharacters.Add(EncryptedPlayerPrefs.GetString(UnlockedCharacterKey + (i + 1)).StringToEnum<GameConstants.PlayerCharacter>());
            }
        }

        /// <summary>
        /// Returns the cached list itself, not a copy. A caller that changes it changes what
        /// IsCharacterUnlocked sees, without anything being saved.
        /// </summary>
        public List<GameConstants.PlayerCharacter> GetUnlockedCharacters()
        {
            return _unlockedCharacters;
        }

        /// <summary>
        /// Appends at index count plus one, so with two characters saved, a third sets the count to
        /// 3 and is written as UnlockedCharacter3. The cached list and the stored count must stay
        /// in step, which is why both change here together.
        /// </summary>
        public void UnlockNewCharacter(GameConstants.PlayerCharacter character)
        {
            if (IsCharacterUnlocked(character))
            {
                return;
            }

            _unlockedCharacters.Add(character);
            var unlockedCharacterNumber = EncryptedPlayerPrefs.GetInt(UnlockedCharacterNumberKey);
            unlockedCharacterNumber++;

            EncryptedPlayerPrefs.SetInt(UnlockedCharacterNumberKey, unlockedCharacterNumber);
            EncryptedPlayerPrefs.SetString(UnlockedCharacterKey + unlockedCharacterNumber, character.ToString());
            PlayerPrefs.Save();
        }

        public bool IsCharacterUnlocked(GameConstants.PlayerCharacter character)
        {
            return _unlockedCharacters.Contains(character);
        }

        private void CacheUnlockedLevels()
        {
            _unlockedLevels = new List<GameConstants.Level>();
            var unlockedLevelNumber = EncryptedPlayerPrefs.GetInt(UnlockedLevelNumberKey);
            for (var i = 0; i < unlockedLevelNumber; i++)
            {
                _unlockedLevels.Add(EncryptedPlayerPrefs.GetString(UnlockedLevelKey + (i + 1)).StringToEnum<GameConstants.Level>());
            }
        }

        public List<GameConstants.Level> GetUnlockedLevels()
        {
            return _unlockedLevels;
        }

        /// <summary>
        /// Uses the same count-plus-numbered-key scheme as UnlockNewCharacter, under the level
        /// keys.
        /// </summary>
        public void UnlockNewLevel(GameConstants.Level level)
        {
            if (IsLevelUnlocked(level))
            {
                return;
            }

            _unlockedLevels.Add(level);
            var unlockedLevelNumber = EncryptedPlayerPrefs.GetInt(UnlockedLevelNumberKey);
            unlockedLevelNumber++;

            EncryptedPlayerPrefs.SetInt(UnlockedLevelNumberKey, unlockedLevelNumber);
            EncryptedPlayerPrefs.SetString(UnlockedLevelKey + unlockedLevelNumber, level.ToString());

            PlayerPrefs.Save();
        }

        public bool IsLevelUnlocked(GameConstants.Level level)
        {
            return _unlockedLevels.Contains(level);
        }

        private void CacheCoinAmount()
        {
            _coinAmount = EncryptedPlayerPrefs.GetInt(CoinAmountKey);
        }

        /// <summary>
        /// Negative amounts spend coins. The cached total changes first, then it is written and
        /// saved.
        /// </summary>
        public void ChangeCoinAmountBy(int amount)
        {
            _coinAmount += amount;
            EncryptedPlayerPrefs.SetInt(CoinAmountKey, _coinAmount);
            PlayerPrefs.Save();
        }

        public int GetCurrentCoinAmount()
        {
            return _coinAmount;
        }

        #region Static member and method

        private static PlayerPrefManager _instance;
        /// <summary>
        /// Looked up lazily with FindObjectOfType on first access and then cached. It returns null
        /// while no instance exists in the loaded scenes.
        /// </summary>
        public static PlayerPrefManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<PlayerPrefManager>();
                }
                return _instance;
            }
        }

        #endregion
    }
}
