/*
 * Starts the game twice on the same data folder and checks what is saved between the two starts.
 * The first start unlocks the defaults, and the values written then are read back after
 * EngineLoop.Quit and a second start. The first-run flag and the language source differ between
 * the two starts.
 */
using Assets.Scripts.Constants;
using Assets.Scripts.Managers;
using UnityEngine.StandIn;
using Xunit;

namespace Tests
{
    public class PlayerPrefTests
    {
        [Fact]
        public void FirstRunUnlocksTheDefaultsAndValuesSurviveARestart()
        {
            string data = Start.NewDataFolder();
            Start.Game(data, 1);
            var prefs = PlayerPrefManager.Instance;
            // A fresh folder unlocks one real character and one real level, each with its Random
            // entry.
            Assert.Equal(new[] { GameConstants.PlayerCharacter.SillyChicken, GameConstants.PlayerCharacter.Random }, prefs.GetUnlockedCharacters());
            Assert.Equal(new[] { GameConstants.Level.DefaultLevel, GameConstants.Level.Random }, prefs.GetUnlockedLevels());
            prefs.ChangeCoinAmountBy(130);
            prefs.UnlockNewCharacter(GameConstants.PlayerCharacter.OldChicken);
            prefs.UpdateLevelBestRecord(GameConstants.Level.DefaultLevel, 42);
            // Quit ends the first start, so the next Start.Game loads from the same folder.
            EngineLoop.Quit();

            Start.Game(data, 1);
            prefs = PlayerPrefManager.Instance;

            Assert.Equal(130, prefs.GetCurrentCoinAmount());
            // The three are SillyChicken, Random and the newly unlocked OldChicken.
            Assert.Equal(3, prefs.GetUnlockedCharacters().Count);
            Assert.True(prefs.IsCharacterUnlocked(GameConstants.PlayerCharacter.OldChicken));
            Assert.Equal(42, prefs.GetLevelBestRecord(GameConstants.Level.DefaultLevel));
            Assert.False(prefs.FirstTimeOpenApp());
        }

        [Fact]
        public void LanguageIsTheSystemsAtFirstStartAndTheSavedOneAfter()
        {
            string data = Start.NewDataFolder();
            var trace = Start.Game(data, 1).ToString();
            Assert.True(PlayerPrefManager.Instance.FirstTimeOpenApp());
            // On the first start the language comes from the system, English here. The second
            // start takes the saved language, and both starts raise the same event.
            Assert.Contains("Event: OnLanguageChanged English", trace);
            Assert.Equal("Play", LocalizationManager.Instance.GetLocalizationText("Play"));
            EngineLoop.Quit();

            trace = Start.Game(data, 1).ToString();

            Assert.False(PlayerPrefManager.Instance.FirstTimeOpenApp());
            Assert.Contains("Event: OnLanguageChanged English", trace);
            Assert.Equal(LocalizationManager.Language.English, LocalizationManager.Instance.CurrentLanguage);
            Assert.Equal("Main Menu", LocalizationManager.Instance.GetLocalizationText("MainMenu"));
        }
    }
}
