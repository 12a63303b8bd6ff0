/*
 * Starts the game with the testing flag, which opens a level testing menu. Its selectors are
 * stepped by finding UI Text objects by name and reading what they show. Choose steps a selector
 * until a wanted name shows, and Round then records one full cycle, so the tests can check the
 * order in both directions and the wrap-around. Another test plays a chosen pair until the death
 * returns to the testing menu. The last one loads the studio logo splash and watches it hand over
 * to the main menu.
 */
using System;
using System.Linq;
using Assets.Scripts.GameScripts.GameLogic.LevelLogic;
using Assets.Scripts.GameScripts.GameLogic.UI;
using Assets.Scripts.GameScripts.GameLogic.Utility;
using Assets.Scripts.Managers;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using Level = Assets.Scripts.Constants.GameConstants.Level;
using Object = UnityEngine.Object;

namespace Tests
{
    public class TestingTests
    {
        /// <summary>
        /// Looked up on each use, so it finds the menu of the current scene.
        /// </summary>
        static LevelTesting Menu => Object.FindObjectOfType<LevelTesting>();

        /// <summary>
        /// Finds the object by its name and reads the shown text.
        /// </summary>
        static string Shown(string text) => GameObject.Find(text).GetComponent<UnityEngine.UI.Text>().text;

        static void Choose(string text, string name, Action next)
        {
            // Limited to 20 steps, so a name that never shows fails the assert instead of looping
            // for ever.
            for (int i = 0; i < 20 && Shown(text) != name; i++)
                next();
            Assert.Equal(name, Shown(text));
        }

        /* From first, one full round with next: the names in order, ending on first again. */
        static string[] Round(string text, string first, int count, Action next)
        {
            // Start from the first name, take one step per name, and check the cycle is back at
            // the start. This proves the selector wraps.
            Choose(text, first, next);
            var names = new string[count];
            for (int i = 0; i < count; i++)
            {
                names[i] = Shown(text);
                next();
            }
            Assert.Equal(first, Shown(text));
            return names;
        }

        [Fact]
        public void TheTokenOpensTheTestingMenuWhichListsEveryPlayableLevelAndCharacterAndWrapsAround()
        {
            Start.Game(Start.NewDataFolder(), 5, true);
            Assert.Equal("LevelTestingMenu", EngineLoop.ActiveSceneName);
            var menu = Menu;
            Assert.NotNull(menu);

            string[] levels = { "DefaultLevel", "LEDLevel", "FarmLevel" };
            Assert.Equal(levels, Round("LevelSelectionText", "DefaultLevel", levels.Length, menu.SelectNextLevel));
            // Round left the selector on DefaultLevel, so Previous wraps it to FarmLevel.
            menu.SelectPreviousLevel();
            Assert.Equal("FarmLevel", Shown("LevelSelectionText"));
            Assert.Equal(levels.Reverse(), Round("LevelSelectionText", "FarmLevel", levels.Length, menu.SelectPreviousLevel));

            // Every PlayerCharacter name except Random, in declaration order. Previous from
            // SillyChicken is expected to wrap to GoldenChicken.
            string[] characters = Enum.GetNames(typeof(Assets.Scripts.Constants.GameConstants.PlayerCharacter)).Where(name => name != "Random").ToArray();
            Assert.Equal(characters, Round("CharacterSelectionText", "SillyChicken", characters.Length, menu.SelectNextCharacter));
            menu.SelectPreviousCharacter();
            Assert.Equal("GoldenChicken", Shown("CharacterSelectionText"));
            Assert.Equal(characters.Reverse(), Round("CharacterSelectionText", "GoldenChicken", characters.Length, menu.SelectPreviousCharacter));
        }

        [Fact]
        public void ATestRunPlaysTheChosenPairAndReturnsToTheTestingMenuAtTheDeath()
        {
            var trace = Start.Game(Start.NewDataFolder(), 5, true);
            Choose("LevelSelectionText", "FarmLevel", Menu.SelectNextLevel);
            Choose("CharacterSelectionText", "SillyChicken", Menu.SelectNextCharacter);
            Menu.StartTesting();
            Start.Until(() => GameplayLevelManager.Instance != null && GameplayLevelManager.Instance.LevelInProcess, 600);
            Assert.Equal("GameplayLevel", EngineLoop.ActiveSceneName);
            // A test run skips the loading screen and spawns exactly one player and one falling
            // object.
            Assert.DoesNotContain("StartLoadingScreen", trace.ToString());
            Assert.Contains("Event: OnGameplayLevelSceneFinishedLoading FarmLevel SillyChicken", trace.ToString());
            Assert.Single(Object.FindObjectsOfType<PlayerCharacter>());
            Assert.Single(Object.FindObjectsOfType<FallingObject>());

            // Waits up to 6000 frames for the death to bring the testing menu back.
            Start.Until(() => EngineLoop.ActiveSceneName == "LevelTestingMenu", 6000);
            Assert.Contains("Event: OnPlayerCharacterDieAnimationFinished", trace.ToString());
            Assert.Equal("LevelTestingMenu", EngineLoop.ActiveSceneName);
            Assert.Equal(Level.LevelTestingMenu, GameManager.Instance.CurrentLevel);
            // Dying in a test run skips the score screen and returns to the testing menu, where
            // the token object exists again.
            Assert.DoesNotContain("ShowScoreScreen", trace.ToString());
            Assert.NotNull(GameObject.Find("TestingToken"));
            // After 30 more frames nothing is loading, the game isn't paused, and the level choice
            // is still FarmLevel.
            EngineLoop.Frames(30);
            Assert.False(GameManager.Instance.LoadingLevel);
            Assert.False(GameManager.GameIsPaused);
            Assert.Equal("FarmLevel", Shown("LevelSelectionText"));
        }

        [Fact]
        public void TheStudioLogoSplashLoadsTheMainMenuAfterASecond()
        {
            Start.ReturningPlayer(Start.NewDataFolder(), 120);

            GameManager.Instance.LoadLevel(Level.StudioLogoIntroduction, true);
            EngineLoop.Frames(1);
            // The splash scene is active one frame after the load.
            Assert.Equal("StudioLogoIntroduction", EngineLoop.ActiveSceneName);
            Assert.NotNull(Object.FindObjectOfType<StudioLogo>());
            // After 56 frames the splash is still current and no load has started. By 121 frames
            // the main menu is current and its object is active.
            EngineLoop.Frames(55);
            Assert.False(GameManager.Instance.LoadingLevel);
            Assert.Equal(Level.StudioLogoIntroduction, GameManager.Instance.CurrentLevel);
            EngineLoop.Frames(65);
            Assert.Equal(Level.MainMenu, GameManager.Instance.CurrentLevel);
            Assert.True(Object.FindObjectOfType<MainMenu>().gameObject.activeInHierarchy);
        }
    }
}
