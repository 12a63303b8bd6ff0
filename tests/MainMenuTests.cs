/*
 * Drives the main menu as a returning player through queued touches, direct MainMenu calls and
 * reloads of the menu scene. Results are read from the menu's static choices, object transforms
 * and scales, PlayerPrefManager, and the trace text the game writes. ReturningPlayer gives each
 * test a new data folder and keeps its trace for later Contains checks. The selected character and
 * level are static and outlive a test, so they are reset to the defaults both before and after
 * each test.
 */
using System;
using System.IO;
using Assets.Scripts.Constants;
using Assets.Scripts.GameScripts.GameLogic.UI;
using Assets.Scripts.Managers;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>
    /// xUnit builds a new instance for each test and calls Dispose when that test ends.
    /// </summary>
    public class MainMenuTests : IDisposable
    {
        /// <summary>
        /// Set only by ReturningPlayer, so a test that reads the trace must call that first.
        /// </summary>
        StringWriter _trace;

        public MainMenuTests()
        {
            // Resetting before the test as well makes the defaults hold even when the previous
            // test belonged to a class that never resets them.
            Dispose();
        }

        /* The menu's choice is static, as in the game; each test starts from the defaults. */
        public void Dispose()
        {
            MainMenu.CurrentSelectedCharacter = GameConstants.PlayerCharacter.SillyChicken;
            MainMenu.CurrentSelectedLevel = GameConstants.Level.DefaultLevel;
        }

        /* A returning player's start on the main menu, after the given changes to the saved data. */
        MainMenu ReturningPlayer(Action<PlayerPrefManager> prepare = null)
        {
            _trace = Start.ReturningPlayer(Start.NewDataFolder(), 150, prepare);
            // After the 150 frames of the second start, the menu scene is expected to be loaded,
            // so this lookup finds its MainMenu.
            return Object.FindObjectOfType<MainMenu>();
        }

        /// <summary>
        /// Sends one horizontal swipe at a fixed height as four touches, one frame apart: began, a
        /// move to the midpoint, a move to the end, and ended. Drag(540, 240) passes through x =
        /// 390.
        /// </summary>
        static void Drag(float fromX, float toX)
        {
            const float y = 1160;
            foreach (var (phase, x) in new[] { (TouchPhase.Began, fromX), (TouchPhase.Moved, (fromX + toX) / 2), (TouchPhase.Moved, toX), (TouchPhase.Ended, toX) })
            {
                EngineLoop.QueueTouch(new Touch { phase = phase, position = new Vector2(x, y) });
                EngineLoop.Frames(1);
            }
            // Gives the boxes time to snap and rescale before the test reads positions and scales.
            EngineLoop.Frames(120);
        }

        [Fact]
        public void TheBoxNearestTheMiddleBecomesTheChoice()
        {
            // Boxes list the unlocked characters and then Random. The middle box is scaled to 1.3
            // and the others stay at 1.
            var menu = ReturningPlayer(p => p.UnlockNewCharacter(GameConstants.PlayerCharacter.NerdyChicken));
            Assert.Equal(new[] { "SillyChicken", "NerdyChicken", "Random" }, menu.CharacterBoxes.ConvertAll(b => b.name));
            Assert.Equal(Vector3.one * 1.3f, menu.CharacterBoxes[0].transform.localScale);

            // A 300-pixel swipe left brings the second box to x ≈ 540, which makes it the choice,
            // and the enlarged scale moves onto it.
            Drag(540, 240);
            Assert.Equal(GameConstants.PlayerCharacter.NerdyChicken, MainMenu.CurrentSelectedCharacter);
            Assert.Equal(Vector3.one * 1.3f, menu.CharacterBoxes[1].transform.localScale);
            Assert.Equal(Vector3.one, menu.CharacterBoxes[0].transform.localScale);
            Assert.InRange(menu.CharacterBoxes[1].transform.position.x, 539f, 541f);
        }

        [Fact]
        public void LevelsStepWithinTheEnds()
        {
            var menu = ReturningPlayer();
            // With only the default level shown, the right button is hidden and SelectNextLevel
            // leaves the choice where it is.
            Assert.Equal(new[] { "DefaultLevel" }, menu.LevelImages.ConvertAll(i => i.name));
            Assert.False(menu.LevelSelectRightButton.activeSelf);
            menu.SelectNextLevel();
            Assert.Equal(GameConstants.Level.DefaultLevel, MainMenu.CurrentSelectedLevel);

            // Unlocking doesn't change the menu that is already open. The menu scene is reloaded,
            // and the same menu object shows the new images and both buttons.
            PlayerPrefManager.Instance.UnlockNewLevel(GameConstants.Level.LEDLevel);
            GameManager.Instance.LoadLevel(GameConstants.Level.MainMenu);
            EngineLoop.Frames(150);
            Assert.True(menu.LevelSelectLeftButton.activeSelf);
            Assert.True(menu.LevelSelectRightButton.activeSelf);
            menu.SelectPreviousLevel();
            Assert.Equal(GameConstants.Level.DefaultLevel, MainMenu.CurrentSelectedLevel);
            // Next steps Default → LED → Random and then stays on Random at the right end.
            foreach (var expected in new[] { GameConstants.Level.LEDLevel, GameConstants.Level.Random, GameConstants.Level.Random })
            {
                menu.SelectNextLevel();
                Assert.Equal(expected, MainMenu.CurrentSelectedLevel);
            }
            // Previous goes back from Random to LED. After 120 frames the LED image, at index 1,
            // sits in the middle.
            menu.SelectPreviousLevel();
            Assert.Equal(GameConstants.Level.LEDLevel, MainMenu.CurrentSelectedLevel);
            EngineLoop.Frames(120);
            Assert.InRange(menu.LevelImages[1].transform.position.x, 539f, 541f);

            GameManager.Instance.LoadLevel(GameConstants.Level.MainMenu);
            EngineLoop.Frames(150);
            // A reload doesn't add images a second time: there are three children, Default, LED
            // and Random. The LED choice and its centred position are kept.
            Assert.Equal(3, menu.LevelImagesHolder.transform.childCount);
            Assert.Equal(GameConstants.Level.LEDLevel, MainMenu.CurrentSelectedLevel);
            Assert.InRange(menu.LevelImages[1].transform.position.x, 539f, 541f);
        }

        [Fact]
        public void PlayResolvesARandomChoiceToAnUnlockedOneOnce()
        {
            var menu = ReturningPlayer(p => p.UnlockNewLevel(GameConstants.Level.LEDLevel));
            // With only SillyChicken and Random as boxes, one swipe reaches Random. Two Next steps
            // reach the Random level.
            Drag(540, 240);
            menu.SelectNextLevel();
            menu.SelectNextLevel();
            Assert.Equal(GameConstants.PlayerCharacter.Random, MainMenu.CurrentSelectedCharacter);
            Assert.Equal(GameConstants.Level.Random, MainMenu.CurrentSelectedLevel);

            // Calling it twice must still load the gameplay scene only once. Random resolves to an
            // unlocked level and to SillyChicken, the only unlocked real character.
            menu.StartGamePlayLevel();
            menu.StartGamePlayLevel();
            EngineLoop.Frames(200);

            Assert.Contains(GameManager.Instance.CurrentLevel, new[] { GameConstants.Level.DefaultLevel, GameConstants.Level.LEDLevel });
            Assert.Contains("Event: OnGameplayLevelSceneFinishedLoading " + GameManager.Instance.CurrentLevel + " SillyChicken", _trace.ToString());
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(_trace.ToString(), "Scene loaded: GameplayLevel"));
        }

        [Fact]
        public void TheNonFreeGiftNeedsEnoughCoins()
        {
            var menu = ReturningPlayer();
            // The counter shows coins against the price. At 0 of 100 the button is disabled and
            // opening the gift stays on the main menu.
            Assert.Equal("0/100", menu.GiftCoinNumberText.text);
            Assert.False(menu.MiddleGiftButton.GetComponent<Button>().interactable);
            menu.OpenNonFreeGift();
            EngineLoop.Frames(60);
            Assert.Equal(GameConstants.Level.MainMenu, GameManager.Instance.CurrentLevel);

            // Coins added in code show only after the menu is reloaded. The reload passes through
            // EmptyScene and keeps the same MainMenu instance.
            PlayerPrefManager.Instance.ChangeCoinAmountBy(500);
            GameManager.Instance.LoadLevel(GameConstants.Level.MainMenu);
            EngineLoop.Frames(150);
            Assert.Contains("Scene loaded: EmptyScene", _trace.ToString());
            Assert.Same(menu, Object.FindObjectOfType<MainMenu>());
            Assert.Equal("500/100", menu.GiftCoinNumberText.text);
            Assert.True(menu.MiddleGiftButton.GetComponent<Button>().interactable);
            Assert.Equal(2, menu.HorizontalLayoutGroup.transform.childCount);

            menu.OpenNonFreeGift();
            // With enough coins, opening sets the lottery as the current level at once, before any
            // frame runs.
            Assert.Equal(GameConstants.Level.NonFreeGiftLottery, GameManager.Instance.CurrentLevel);
        }

        [Fact]
        public void AFinishedAdLoadsTheCoinReward()
        {
            var menu = ReturningPlayer();
            // An ad is fetched first so that WatchAd has one to show. Its finished event sends the
            // player to the coin reward level.
            AdsManager.Instance.FetchAds();
            menu.WatchAd();
            Assert.Contains("Event: OnAdsFinished", _trace.ToString());
            Assert.Equal(GameConstants.Level.AdsCoinReward, GameManager.Instance.CurrentLevel);
        }

        [Fact]
        public void SettingsTurnTheSoundOnAndOff()
        {
            var menu = ReturningPlayer();
            Assert.Equal("Play", menu.PlayButton.GetComponentsInChildren<Text>()[0].text);
            menu.OpenSettingsPanel();
            Assert.True(menu.SettingPanel.activeSelf);
            Assert.False(menu.SettingButton.activeSelf);
            Assert.Equal("Sound", menu.SettingPanel.transform.GetChild(1).GetComponentsInChildren<Text>()[0].text);

            // In this setup the game starts muted, and each toggle flips the state.
            Assert.True(AudioManager.Instance.IsMuted());
            menu.ToogleSoundOnOff();
            Assert.False(AudioManager.Instance.IsMuted());
            menu.ToogleSoundOnOff();
            Assert.True(AudioManager.Instance.IsMuted());

            menu.CloseSettingsPanel();
            Assert.False(menu.SettingPanel.activeSelf);
            Assert.True(menu.SettingButton.activeSelf);
        }

        [Fact]
        public void TheLikePageAndSupportOpenTheirAddresses()
        {
            var menu = ReturningPlayer();
            // Opening the fan page also sets the liked flag and records an analytics event.
            // Contacting support opens a mail address and records its own event.
            menu.OpenFacebookFanPage();
            Assert.True(PlayerPrefManager.Instance.FacebookLiked());
            Assert.Contains("OpenURL: fb://profile/", _trace.ToString());
            Assert.Contains("analytics facebook_like_page", _trace.ToString());

            menu.ContactCS();
            Assert.Contains("OpenURL: mailto:support@studio.example?subject=", _trace.ToString());
            Assert.Contains("analytics contact_cs", _trace.ToString());
        }
    }
}
