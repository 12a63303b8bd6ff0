/*
 * Plays a first-time player's run until the score screen event appears in the trace, for at most
 * 6000 frames. It then checks that the reported score was saved as the level's best record, that
 * the coins saved equal the coins collected, and that the tutorial is marked played.
 */
using System.Text.RegularExpressions;
using Assets.Scripts.Constants;
using Assets.Scripts.Managers;
using UnityEngine.StandIn;
using Xunit;

namespace Tests
{
    public class RunTests
    {
        [Fact]
        public void ARunGoesFromTheLevelsLoadToTheScoreScreenAndKeepsItsResults()
        {
            var trace = Start.Game(Start.NewDataFolder());
            Start.Until(() => trace.ToString().Contains("ShowScoreScreen"), 6000);

            // The flag after the score is the new-record flag, and it is False on a first run.
            var shown = Regex.Match(trace.ToString(), "Event: ShowScoreScreen (\\d+) False");
            Assert.True(shown.Success, trace.ToString());
            int score = int.Parse(shown.Groups[1].Value);
            Assert.True(score > 0);
            // Singleline lets .* cross lines, so level start, death and the end of the death
            // animation must appear in that order.
            Assert.Matches(new Regex("OnGamePlayLevelStarted.*OnPlayerCharacterDie\\r?\\n.*OnPlayerCharacterDieAnimationFinished", RegexOptions.Singleline), trace.ToString());
            var prefs = PlayerPrefManager.Instance;
            Assert.Equal(score, prefs.GetLevelBestRecord(GameConstants.Level.DefaultLevel));
            Assert.Equal(GameplayLevelManager.Instance.CollectedCoin, prefs.GetCurrentCoinAmount());
            Assert.True(prefs.TutorialPlayed());
        }
    }
}
