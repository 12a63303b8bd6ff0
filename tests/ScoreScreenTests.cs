/*
 * Ends a first-time player's run at the score screen after EndRun applies changes to the saved
 * data. It then checks the reward bar, the ad boost offer, the gift button and the three ways out.
 * Reward points run from 0 to 1000 and the sliders from 0 to 1. Expected values are worked out
 * from the parsed score and compared after 600 frames of bar animation. EndRun keeps the trace and
 * the score in fields that every test reads afterwards.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Assets.Scripts.GameScripts.GameLogic.LevelLogic;
using Assets.Scripts.GameScripts.GameLogic.UI;
using Assets.Scripts.Managers;
using Example;
using Heyzap;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    public class ScoreScreenTests
    {
        StringWriter _trace;
        int _score;

        /* A first-time player's run, after the given changes to the saved data, up to the frame its score screen shows. */
        ScoreScreen EndRun(Action<PlayerPrefManager> prepare)
        {
            _trace = Start.Game(Start.NewDataFolder(), 1);
            // Runs after the first frame but before the run ends, so the score screen reads the
            // changed data.
            prepare(PlayerPrefManager.Instance);
            Start.Until(() => _trace.ToString().Contains("ShowScoreScreen"), 6000);
            // The trailing space lets either value of the record flag match.
            var shown = Regex.Match(_trace.ToString(), "Event: ShowScoreScreen (\\d+) ");
            Assert.True(shown.Success, _trace.ToString());
            _score = int.Parse(shown.Groups[1].Value);
            return Object.FindObjectOfType<ScoreScreen>();
        }

        static void AllBoostsUsed(PlayerPrefManager prefs)
        {
            prefs.SetFirstRewardBoostUsed();
            prefs.SetSecondRewardBoostUsed();
            prefs.SetThirdRewardBoostUsed();
        }

        static void AssertBarAt(float expected, Slider slider)
        {
            // Compares points to the slider's 0 to 1 scale. The range is tighter below than above,
            // so 750 accepts values from 0.7499 to 0.755.
            Assert.InRange(slider.value, expected / 1000f - 0.0001f, expected / 1000f + 0.005f);
        }

        /// <summary>
        /// An open gift means the button works and shakes, and the slider handle is hidden.
        /// </summary>
        static void AssertGiftOpen(ScoreScreen screen, bool open)
        {
            Assert.Equal(open, screen.GiftButton.interactable);
            Assert.Equal(open, screen.GiftButton.GetComponent<Animator>().GetBool("shake"));
            Assert.Equal(!open, screen.RewardSliderHandle.enabled);
        }

        [Theory]
        [InlineData("first")]
        [InlineData("second")]
        [InlineData("second, too far along")]
        [InlineData("third")]
        [InlineData("back after 90 minutes")]
        [InlineData("none left")]
        public void EachRunTakesOneBranchOfTheBoostChain(string branch)
        {
            // Only this branch starts with 600 saved points, which is enough that the second boost
            // is never needed.
            int saved = branch == "second, too far along" ? 600 : 0;
            var screen = EndRun(prefs =>
            {
                if (branch != "first")
                    prefs.SetFirstRewardBoostUsed();
                if (branch == "third" || branch == "back after 90 minutes" || branch == "none left")
                    prefs.SetSecondRewardBoostUsed();
                if (branch == "back after 90 minutes" || branch == "none left")
                    prefs.SetThirdRewardBoostUsed();
                if (branch == "back after 90 minutes") // the saved time of the last run
                    EncryptedPlayerPrefs.SetString("LastPlayedTime", DateTime.Now.AddMinutes(-91).Ticks.ToString());
                prefs.SetCurrentRewardScore(saved);
            });
            Assert.Equal(_score + "M", screen.NormalScoreText.text);
            Assert.False(screen.NewRecordText.gameObject.activeSelf);
            // On the first frame the bar still shows only the saved points and the gift is locked.
            Assert.Equal(saved / 1000f, screen.RewardSlider.value);
            Assert.False(screen.GiftButton.interactable);

            // A run adds its score clamped to 50..1000, so a score of 30 adds 50 points and a
            // score of 1200 adds 1000.
            int run = saved + Math.Clamp(_score, 50, 1000);
            // First boost: fill to 800. Second boost: add 500. Third boost: offer an ad worth
            // twice the score plus 250. Returning after 90 minutes: add 200 and offer 250.
            // Otherwise offer twice the score, clamped to 100..400. For example, score 120 on
            // "third" gives end 120 and a boost of 490.
            var (end, boost) = branch switch
            {
                "first" => (800, 0),
                "second" => (run + 500, 0),
                "second, too far along" => (1000, 0),
                "third" => (run, _score * 2 + 250),
                "back after 90 minutes" => (run + 200, 250),
                _ => (run, Math.Clamp(_score * 2, 100, 400))
            };
            end = Math.Min(end, 1000);
            // The boost only fills what is left, so end 900 with an offer of 400 leaves a boost of
            // 100.
            boost = Math.Min(boost, 1000 - end);
            EngineLoop.Frames(600);

            AssertBarAt(end, screen.RewardSlider);
            AssertGiftOpen(screen, end == 1000);
            Assert.Equal(boost > 0, screen.AdsButton.activeSelf);
            AssertBarAt(boost > 0 ? end + boost : 0, screen.RewardBoostSlider);
            var saves = PlayerPrefManager.Instance;
            Assert.Equal(end, saves.GetCurrentRewardScore());
            Assert.True(saves.GetFirstRewardBoostUsed());
            // The second boost is marked used in every branch except "first" and "second, too far
            // along". The third is marked used only from "third" onward.
            Assert.Equal(branch != "first" && branch != "second, too far along", saves.GetSecondRewardBoostUsed());
            Assert.Equal(branch != "first" && !branch.StartsWith("second"), saves.GetThirdRewardBoostUsed());
        }

        [Fact]
        public void ARecordShowsOutsideTheFirstRun()
        {
            // With the tutorial already played, the run isn't a first run, so a record is flagged
            // and its text is shown.
            var screen = EndRun(prefs => prefs.SetTutorialPlayed());
            Assert.Contains("Event: ShowScoreScreen " + _score + " True", _trace.ToString());
            Assert.True(screen.NormalScoreCanvasGameObject.activeSelf);
            Assert.True(screen.NewRecordText.gameObject.activeSelf);
        }

        [Fact]
        public void AFinishedAdFillsOnToTheBoostedTotalAndAFailedOneWithdrawsTheOffer()
        {
            // All boosts are used and 900 points are saved, so the run itself takes the bar to
            // end, and only the ad can fill it the rest of the way.
            Action<PlayerPrefManager> nearlyFull = prefs =>
            {
                AllBoostsUsed(prefs);
                prefs.SetCurrentRewardScore(900);
            };
            var screen = EndRun(nearlyFull);
            EngineLoop.Frames(600);
            int end = 900 + Math.Clamp(_score, 50, 1000);
            Assert.True(screen.AdsButton.activeSelf);
            // A finished ad saves 1000 at once and removes the offer. The bar then moves from end
            // to full over the next 600 frames.
            screen.WatchAd();
            Assert.Contains("Event: OnAdsFinished", _trace.ToString());
            Assert.Equal(1000, PlayerPrefManager.Instance.GetCurrentRewardScore());
            Assert.False(screen.AdsButton.activeSelf);
            Assert.Equal(0f, screen.RewardBoostSlider.value);
            AssertBarAt(end, screen.RewardSlider);
            EngineLoop.Frames(600);
            Assert.Equal(1f, screen.RewardSlider.value);
            AssertGiftOpen(screen, true);

            // Same preparation on a new folder, this time for an ad that fails.
            screen = EndRun(nearlyFull);
            EngineLoop.Frames(600);
            // Another show takes the fetched ad; AdsManager, enabled again, hears the tap's ad incomplete.
            HZIncentivizedAd.SetDisplayListener((state, tag) => { });
            HZIncentivizedAd.Show();
            AdsManager.Instance.gameObject.SetActive(false);
            AdsManager.Instance.gameObject.SetActive(true);
            // A failed ad leaves the saved points at end and withdraws the offer, and the gift
            // stays locked.
            screen.WatchAd();
            Assert.Contains("Event: OnAdsFailed", _trace.ToString());
            Assert.Equal(end, PlayerPrefManager.Instance.GetCurrentRewardScore());
            Assert.False(screen.AdsButton.activeSelf);
            Assert.Equal(0f, screen.RewardBoostSlider.value);
            EngineLoop.Frames(600);
            AssertBarAt(end, screen.RewardSlider);
            AssertGiftOpen(screen, false);
            // Once the ad has failed, leaving the screen starts a load.
            screen.BackToMainMenu();
            Assert.True(GameManager.Instance.LoadingLevel);
        }

        [Fact]
        public void MenuRetryAndTheAdWaitWhileAnAdPlays()
        {
            var screen = EndRun(AllBoostsUsed);
            EngineLoop.Frames(600);
            // An ad that plays on until its result is handed in.
            int shows = 0;
            // The listener only counts shows and hands in no result, so the ad stays pending.
            HZIncentivizedAd.SetDisplayListener((state, tag) => shows++);
            screen.WatchAd();
            screen.WatchAd();
            screen.BackToMainMenu();
            screen.RetryLevel();
            // The second WatchAd shows nothing. Menu and retry are ignored while the ad plays, so
            // the score canvas stays and no load starts.
            Assert.Equal(1, shows);
            Assert.NotNull(screen.NormalScoreCanvasGameObject);
            Assert.False(GameManager.Instance.LoadingLevel);

            // Raises the finished event by command. After that, going back to the menu works.
            new Commands().Run("event OnAdsFinished");
            screen.BackToMainMenu();
            EngineLoop.Frames(200);
            Assert.Equal("MainMenu", EngineLoop.ActiveSceneName);
        }

        [Theory]
        [InlineData("OpenFreeGift", "FreeGiftLottery")]
        [InlineData("BackToMainMenu", "MainMenu")]
        [InlineData("RetryLevel", "GameplayLevel")]
        public void EachWayOutRunsOnceAndLocksTheOthers(string first, string scene)
        {
            var screen = EndRun(prefs =>
            {
                prefs.SetFirstRewardBoostUsed();
                prefs.SetCurrentRewardScore(600);
            });
            EngineLoop.Frames(600);
            AssertGiftOpen(screen, true);
            // Calls the chosen way out by name and then tries all three. Only the first one takes
            // effect. The 600 saved points plus a run of at least 50 plus the second boost's 500
            // go past 1000, so the gift is open.
            typeof(ScoreScreen).GetMethod(first).Invoke(screen, null);
            screen.OpenFreeGift();
            screen.BackToMainMenu();
            screen.RetryLevel();
            var saves = PlayerPrefManager.Instance;
            // Opening the gift adds one free gift and resets the points to 0, and the other ways
            // leave 1000. The score canvas is destroyed unless the gift was opened.
            Assert.Equal(first == "OpenFreeGift" ? 1 : 0, saves.GetCurrentFreeGiftNumber());
            Assert.Equal(first == "OpenFreeGift" ? 0 : 1000, saves.GetCurrentRewardScore());
            Assert.Equal(first == "OpenFreeGift", screen.NormalScoreCanvasGameObject != null);

            EngineLoop.Frames(200);
            Assert.Equal(scene, EngineLoop.ActiveSceneName);
            // The game start, the run and the chosen way out make three scene loads.
            Assert.Equal(3, Regex.Matches(_trace.ToString(), "Scene loaded: ").Count);
            if (first == "OpenFreeGift")
            {
                // Starting the lottery uses up the gift and counts it as opened.
                Object.FindObjectOfType<FreeGiftLotteryLogic>().StartFreeGiftLottery();
                Assert.Equal(1, saves.TotalFreeGiftOpened());
                Assert.Equal(0, saves.GetCurrentFreeGiftNumber());
            }
            if (first == "RetryLevel")
                Assert.Equal(2, Regex.Matches(_trace.ToString(), "OnGameplayLevelSceneFinishedLoading DefaultLevel SillyChicken").Count);
        }
    }
}
