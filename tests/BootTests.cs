/*
 * Boots the game through Start and checks which scene and level the boot ends on, and which
 * loading-screen events reach the trace. Start.Game on a new data folder plays a first-time player
 * and Start.ReturningPlayer a returning one; the last test checks that a LoadLevel call made while
 * another load runs is refused and the running load still finishes.
 */
using System.Text.RegularExpressions;
using Assets.Scripts.Constants;
using Assets.Scripts.Managers;
using UnityEngine.StandIn;
using Xunit;

namespace Tests
{
    public class BootTests
    {
        [Fact]
        public void FirstTimePlayerIsSentToTheDefaultGameplayLevel()
        {
            var trace = Start.Game(Start.NewDataFolder(), 120).ToString();

            Assert.Contains("Event: StartLoadingScreen", trace);
            Assert.Contains("Event: OnLoadingScreenIntroduced", trace);
            Assert.Equal("GameplayLevel", EngineLoop.ActiveSceneName);
            Assert.Equal(GameConstants.Level.DefaultLevel, GameManager.Instance.CurrentLevel);
        }

        [Fact]
        public void ReturningPlayerIsSentToTheMainMenuBehindTheLoadingScreen()
        {
            var trace = Start.ReturningPlayer(Start.NewDataFolder(), 120).ToString();

            // Singleline lets .* cross newlines, so StartLoadingScreen must come before
            // OnLoadingScreenIntroduced, unlike the first test, which checks only that both
            // appear.
            Assert.Matches(new Regex("Event: StartLoadingScreen.*Event: OnLoadingScreenIntroduced", RegexOptions.Singleline), trace);
            Assert.Equal("MainMenu", EngineLoop.ActiveSceneName);
            Assert.Equal(GameConstants.Level.MainMenu, GameManager.Instance.CurrentLevel);
        }

        [Fact]
        public void OnlyOneLevelLoadRunsAtATimeAndTheRefusedOneLeavesItToFinish()
        {
            // The writer is kept rather than turned into a string, so events from the frames run
            // below still show when it is read later.
            var trace = Start.Game(Start.NewDataFolder(), 1);

            GameManager.Instance.LoadLevel(GameConstants.Level.MainMenu, true);
            EngineLoop.Frames(300);

            Assert.Single(Regex.Matches(trace.ToString(), "Event: StartLoadingScreen"));
            Assert.DoesNotContain("MainMenu", trace.ToString());
            Assert.Equal("GameplayLevel", EngineLoop.ActiveSceneName);

            Start.ReturningPlayer(Start.NewDataFolder(), 120);
            GameManager.Instance.LoadLevel(GameConstants.Level.FreeGiftLottery, true);
            EngineLoop.Frames(10);
            GameManager.Instance.LoadLevel(GameConstants.Level.MainMenu, true);
            EngineLoop.Frames(300);

            // Ten frames into the lottery load, a main-menu load is asked for; 300 frames later
            // the lottery must be current and no load running.
            Assert.Equal(GameConstants.Level.FreeGiftLottery, GameManager.Instance.CurrentLevel);
            Assert.False(GameManager.Instance.LoadingLevel);
        }
    }
}
