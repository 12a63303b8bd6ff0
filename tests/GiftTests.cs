/*
 * Drives the gift flows a returning player reaches from the main menu: the paid lottery, tiered
 * free gifts, the free-gift timer, fixed gifts and the ads coin reward. Each test runs sessions on
 * a fresh data folder, calls the scene's logic directly, runs frames, then checks saved coins,
 * unlocks and counters and the scene the flow lands in. Time comes from Clock, a local server
 * thread whose answer tests set through Clock.Now; Dispose restores real time after every test,
 * since xUnit disposes each test's instance.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using Assets.Scripts.GameScripts.GameLogic.LevelLogic;
using Assets.Scripts.GameScripts.GameLogic.UI;
using Assets.Scripts.Managers;
using Example;
using UnityEngine.StandIn;
using Xunit;
using Level = Assets.Scripts.Constants.GameConstants.Level;
using Object = UnityEngine.Object;
using PlayerCharacter = Assets.Scripts.Constants.GameConstants.PlayerCharacter;

namespace Tests
{
    public class GiftTests : IDisposable
    {
        /// <summary>
        /// The fixed instant from which the timer and no-clock tests count their offsets.
        /// </summary>
        static readonly DateTime T0 = new DateTime(2026, 6, 1, 12, 0, 0);

        /* Tests that set the clock put back the real one. */
        public void Dispose()
        {
            Clock.Now = null;
        }

        /* A returning player's session on the data folder, at the main menu. */
        static System.IO.StringWriter Session(string data, int coins = 0)
        {
            // The extra coins go in through the session's preference callback; none are added by
            // default.
            return Start.ReturningPlayer(data, 120, prefs => prefs.ChangeCoinAmountBy(coins));
        }

        /* A session that opens the two one-time free gifts at the clock's time. */
        static void OpenTheOneTimeGifts(string data)
        {
            Session(data);
            PlayerPrefManager.Instance.OpenFreeGift();
            PlayerPrefManager.Instance.OpenFreeGift();
            // Two calls open both one-time gifts at whatever time Clock.Now gives, and two frames
            // let the opening take effect before the caller reads the counters.
            EngineLoop.Frames(2);
        }

        static T Live<T>() where T : Object => Object.FindObjectOfType<T>();

        [Fact]
        public void NonFreeGiftGivesACharacterWhosePrerequisitesAreMetFirstThenALevelThenCoins()
        {
            string data = Start.NewDataFolder();
            var trace = Session(data, 500);
            Live<MainMenu>().OpenNonFreeGift();
            EngineLoop.Frames(120);
            Live<GiftLotteryLogic>().StartGiftLottery();
            // Starting twice must still give one gift: the levels stay at the first two and the
            // coins end at 400, 100 below the 500 put in.
            Live<GiftLotteryLogic>().StartGiftLottery();
            EngineLoop.Frames(600);
            var prefs = PlayerPrefManager.Instance;
            Assert.Equal(new[] { Level.DefaultLevel, Level.Random }, prefs.GetUnlockedLevels());
            var character = prefs.GetUnlockedCharacters().Last();
            Assert.Contains(character, new[] { PlayerCharacter.NerdyChicken, PlayerCharacter.AngryChicken, PlayerCharacter.BabyChicken });
            Assert.Equal(400, prefs.GetCurrentCoinAmount());
            Assert.Contains("Event: OnGiftLotteryFinished", trace.ToString());
            Live<GiftLotteryLogic>().EndLotteryScreen();
            EngineLoop.Frames(120);
            Assert.Equal("GameplayLevel", EngineLoop.ActiveSceneName);
            // A character gift leads into the gameplay scene on the default level.
            Assert.Equal(Level.DefaultLevel, GameManager.Instance.CurrentLevel);

            Session(data);
            GameManager.Instance.LoadLevel(Level.NonFreeGiftLottery);
            EngineLoop.Frames(120);
            Live<GiftLotteryLogic>().StartGiftLottery();
            EngineLoop.Frames(600);
            // With a character already given, this draw unlocks one of the two remaining levels,
            // and the lottery's end loads that very level.
            var level = PlayerPrefManager.Instance.GetUnlockedLevels().Last();
            Assert.Contains(level, new[] { Level.LEDLevel, Level.FarmLevel });
            Live<GiftLotteryLogic>().EndLotteryScreen();
            EngineLoop.Frames(120);
            Assert.Equal("GameplayLevel", EngineLoop.ActiveSceneName);
            Assert.Equal(level, GameManager.Instance.CurrentLevel);

            trace = Session(data);
            foreach (PlayerCharacter each in Enum.GetValues(typeof(PlayerCharacter)))
                PlayerPrefManager.Instance.UnlockNewCharacter(each);
            GameManager.Instance.LoadLevel(Level.NonFreeGiftLottery);
            EngineLoop.Frames(120);
            Live<GiftLotteryLogic>().StartGiftLottery();
            EngineLoop.Frames(600);
            // With every character unlocked the draw gives the other level, so both are open, and
            // the run-out text is still empty.
            Assert.True(PlayerPrefManager.Instance.IsLevelUnlocked(Level.LEDLevel) && PlayerPrefManager.Instance.IsLevelUnlocked(Level.FarmLevel));
            Assert.Empty(Live<GiftLotteryLogic>().RunOutOfGiftText.text);

            GameManager.Instance.LoadLevel(Level.NonFreeGiftLottery);
            EngineLoop.Frames(120);
            Live<GiftLotteryLogic>().StartGiftLottery();
            EngineLoop.Frames(600);
            // With characters and levels used up the draw pays a coin gift of 100, the saved
            // amount reads 200, the run-out text appears and the end goes to the main menu.
            Assert.Equal(200, PlayerPrefManager.Instance.GetCurrentCoinAmount());
            Assert.Contains("Event: RevealCoinGift 100", trace.ToString());
            Assert.NotEmpty(Live<GiftLotteryLogic>().RunOutOfGiftText.text);
            Live<GiftLotteryLogic>().EndLotteryScreen();
            EngineLoop.Frames(120);
            Assert.Equal(Level.MainMenu, GameManager.Instance.CurrentLevel);
        }

        /// <summary>
        /// Each row gives how many free gifts were opened before and the range the next payout must
        /// fall in; for example, one earlier gift pays 88 to 91 and five pay 20 to 49.
        /// </summary>
        [Theory]
        [InlineData(1, 88, 91)]
        [InlineData(2, 80, 100)]
        [InlineData(3, 50, 79)]
        [InlineData(5, 20, 49)]
        public void FreeGiftPaysItsGoldTierOnceAndGoesBackOnlyAfterTheReveal(int opened, int least, int most)
        {
            string data = Start.NewDataFolder();
            Start.Game(data, 1);
            for (int i = 0; i < opened; i++)
                PlayerPrefManager.Instance.IncreaseTotalFreeGiftOpened();
            var trace = Session(data);
            int coins = PlayerPrefManager.Instance.GetCurrentCoinAmount();
            Live<MainMenu>().OpenFreeGift();
            EngineLoop.Frames(120);

            Live<FreeGiftLotteryLogic>().StartFreeGiftLottery();
            Live<FreeGiftLotteryLogic>().StartFreeGiftLottery();
            // Starting twice and ending at once, before any frame runs, must pay once and keep the
            // player in the lottery scene; after the reveal's 600 frames the same end call goes
            // back to the main menu.
            Live<FreeGiftLotteryLogic>().EndLotteryScreen();
            EngineLoop.Frames(60);
            int paid = PlayerPrefManager.Instance.GetCurrentCoinAmount() - coins;
            Assert.InRange(paid, least, most);
            Assert.Equal(opened + 1, PlayerPrefManager.Instance.TotalFreeGiftOpened());
            Assert.Contains("analytics openfreegift", trace.ToString());
            Assert.Equal("FreeGiftLottery", EngineLoop.ActiveSceneName);

            EngineLoop.Frames(600);
            Live<FreeGiftLotteryLogic>().EndLotteryScreen();
            EngineLoop.Frames(120);
            Assert.Equal(Level.MainMenu, GameManager.Instance.CurrentLevel);
        }

        [Fact]
        public void FreeGiftsComeTwiceThenEveryTwoHoursOfTheServersClock()
        {
            string data = Start.NewDataFolder();
            Clock.Now = T0;
            OpenTheOneTimeGifts(data);
            Assert.Equal(0, PlayerPrefManager.Instance.GetCurrentFreeGiftNumber());

            Clock.Now = T0.AddSeconds(1800);
            var trace = Session(data);
            // Half an hour in, the wait is 7200 minus 1800, 5400 seconds; the timer text may
            // already have run a few seconds down from 01:30:00.
            Assert.Equal(5400, PlayerPrefManager.Instance.TimeToNextFreeGift());
            Assert.Matches("^01:(30:00|29:5[0-9])$", Live<MainMenu>().FreeGiftTimerText.text);
            Assert.Equal(0, PlayerPrefManager.Instance.GetCurrentFreeGiftNumber());

            Clock.Now = T0.AddSeconds(7200);
            Session(data);
            Assert.Equal(1, PlayerPrefManager.Instance.GetCurrentFreeGiftNumber());
            Assert.True(Live<MainMenu>().FreeGiftButtonLeft.activeSelf);
            // This trace belongs to the half-hour session, which had to show the timer without
            // throwing.
            Assert.DoesNotContain("Exception", trace.ToString());
        }

        [Fact]
        public void WithNoClockReachableThereIsNoGiftAndNothingThrown()
        {
            string recorded = Start.NewDataFolder();
            Clock.Now = T0;
            OpenTheOneTimeGifts(recorded);
            // Stopping the server leaves no clock for both folders: one that recorded its gift
            // time before the stop and one that opens its gifts only after it.
            Clock.Stop();
            try
            {
                Clock.Now = T0.AddSeconds(7200);
                string neverRecorded = Start.NewDataFolder();
                OpenTheOneTimeGifts(neverRecorded);
                foreach (string folder in new[] { recorded, neverRecorded })
                {
                    var trace = Session(folder);
                    // Starting at null makes the assert fail if UpdateFreeGift never calls back,
                    // since xUnit's Assert.False rejects null as well as true.
                    bool? timerShown = null;
                    PlayerPrefManager.Instance.UpdateFreeGift(shown => timerShown = shown);
                    EngineLoop.Frames(2);
                    Assert.False(timerShown);
                    Assert.Equal(0, PlayerPrefManager.Instance.GetCurrentFreeGiftNumber());
                    Assert.False(Live<MainMenu>().FreeGiftTimerText.enabled);
                    Assert.DoesNotContain("Exception", trace.ToString());
                }
            }
            finally
            {
                // Start binds the port chosen at module load again, so http_proxy, set only once,
                // keeps pointing at the restarted server for later tests.
                Clock.Start();
            }
        }

        /// <summary>
        /// Each row names the event command that sets the fixed gift and the level its end must
        /// land on; the landing also tells which single unlock or coin amount is expected.
        /// </summary>
        [Theory]
        [InlineData("PassFixedGiftInfoLevel FarmLevel", Level.FarmLevel)]
        [InlineData("PassFixedGiftInfoCharacter NerdyChicken", Level.DefaultLevel)]
        [InlineData("PassFixedGiftInfoCoin 30", Level.MainMenu)]
        public void FixedGiftIsGivenOnceAndEndsWhereItsKindLeads(string gift, Level landing)
        {
            var trace = Session(Start.NewDataFolder());
            // The command runs from the load's callback, so the gift is set once the scene is
            // loaded and before OpenGift is called.
            GameManager.Instance.LoadLevel(Level.OpenFixedGift, true, () => new Commands().Run("event " + gift));
            EngineLoop.Frames(120);
            Live<OpenFixedGiftLogic>().OpenGift();
            // Opening twice must give once: only the row's own kind of gift shows in the unlocks
            // and coins below.
            Live<OpenFixedGiftLogic>().OpenGift();
            EngineLoop.Frames(600);
            var prefs = PlayerPrefManager.Instance;
            Assert.True(prefs.IsLevelUnlocked(Level.FarmLevel) == (landing == Level.FarmLevel));
            Assert.True(prefs.IsCharacterUnlocked(PlayerCharacter.NerdyChicken) == (landing == Level.DefaultLevel));
            Assert.Equal(landing == Level.MainMenu ? 30 : 0, prefs.GetCurrentCoinAmount());
            Assert.Contains("Event: OnGiftLotteryFinished", trace.ToString());
            Live<OpenFixedGiftLogic>().EndLotteryScreen();
            EngineLoop.Frames(120);
            Assert.Equal(landing, GameManager.Instance.CurrentLevel);
        }

        [Fact]
        public void AdsRewardPaysTwentyCoinsAloneAndGoesBackToTheMenu()
        {
            var trace = Session(Start.NewDataFolder());
            int waiting = PlayerPrefManager.Instance.GetCurrentFreeGiftNumber();
            GameManager.Instance.LoadLevel(Level.AdsCoinReward);
            EngineLoop.Frames(600);
            Assert.Equal(20, PlayerPrefManager.Instance.GetCurrentCoinAmount());
            // The ads reward pays 20 coins without touching waiting free gifts or the opened-gift
            // total.
            Assert.Equal(waiting, PlayerPrefManager.Instance.GetCurrentFreeGiftNumber());
            Assert.Equal(0, PlayerPrefManager.Instance.TotalFreeGiftOpened());
            Assert.Equal("20 Coins", Live<LotteryShowPriceLogic>().PriceText.text);
            Assert.NotNull(UnityEngine.GameObject.Find("LittleCoin(Clone)"));
            Live<AdsCoinsRewards>().EndLotteryScreen();
            EngineLoop.Frames(120);
            Assert.Equal(Level.MainMenu, GameManager.Instance.CurrentLevel);
            Assert.False(GameManager.Instance.LoadingLevel);
        }
    }

    /* The clock servers on this machine: stubs/ClockServer on a free loopback port, which http_proxy points the game's URLs at
       before the engine's web client is first made. */
    static class Clock
    {
        /* The time the clock servers answer; null for the real one. */
        public static DateTime? Now;
        /// <summary>
        /// Zero on the first Start, so the OS picks a free port; Start then stores that port so
        /// every restart binds it again.
        /// </summary>
        static int _port;
        static TcpListener _listener;
        static CancellationTokenSource _stop;

        [ModuleInitializer]
        internal static void PointTheProxyHere()
        {
            Start();
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + _port);
        }

        public static void Start()
        {
            _listener = new TcpListener(IPAddress.Loopback, _port);
            _listener.Start();
            _port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            _stop = new CancellationTokenSource();
            // Locals keep this listener and token for the server thread even after a later Stop
            // and Start replace the fields.
            var listener = _listener;
            var token = _stop.Token;
            // A background thread does not keep the test process alive; the time function reads
            // Now on each call and falls back to UTC when it is null.
            new Thread(() => ClockServer.Program.Serve(listener, () => Now ?? DateTime.UtcNow, token)) { IsBackground = true }.Start();
        }

        public static void Stop()
        {
            _stop.Cancel();
            _listener.Stop();
        }
    }
}
