/*
 * Plays a level through the engine loop frame by frame and checks the level manager's timing: the
 * falling object's speed steps and catch-up, the difficulty schedule and coin countdown, the
 * distance term of a spawn value, pausing, leaving for the main menu, and the tutorial's start.
 * Tests jump to chosen moments by writing the manager's clock, difficulty and object positions
 * directly, then run frames so the game reacts before asserting. Place also zeroes x.
 */
using System.IO;
using Assets.Scripts.Constants;
using Assets.Scripts.GameScripts.GameLogic.LevelLogic;
using Assets.Scripts.GameScripts.GameLogic.UI;
using Assets.Scripts.Managers;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using Difficulty = Assets.Scripts.Managers.GameplayLevelManager.LevelDifficulty;

namespace Tests
{
    public class GameplayTests
    {
        static float Y(GameObject go)
        {
            return go.transform.position.y;
        }

        static void Place(Component c, float y)
        {
            c.transform.position = new Vector3(0, y, 0);
        }

        [Fact]
        public void FallingObjectSpeedStepsByTheDifficultyAndCatchesUpWhenFarBehind()
        {
            Start.Level();
            var manager = GameplayLevelManager.Instance;
            var falling = Object.FindObjectOfType<FallingObject>();
            var player = manager.PlayerCharacterGameObject;
            // The level clock is set far back before any frame runs; the loop then waits up to 400
            // frames for the speed's first change, so each measured step begins right after a
            // previous one.
            manager.SecondsSinceLevelStarted = -100;
            EngineLoop.Frames(1);
            for (float start = falling.FallingSpeed.Value, i = 0; falling.FallingSpeed.Value == start && i < 400; i++)
                EngineLoop.Frames(1);

            var ranges = new[]
            {
                (Difficulty.Easy, falling.EasyFallingSpeedMin, falling.EasyFallingSpeedMax),
                (Difficulty.Medium, falling.MediumFallingSpeedMin, falling.MediumFallingSpeedMax),
                (Difficulty.Hard, falling.HardFallingSpeedMin, falling.HardFallingSpeedMax),
                (Difficulty.Insane, falling.InsaneFallingSpeedMin, falling.InsaneFallingSpeedMax)
            };
            foreach (var (difficulty, min, max) in ranges)
            {
                // Putting the object back at 20 above the player each round measures every
                // difficulty's step from the same distance.
                Place(falling, Y(player) + 20);
                manager.CurrentDifficulty = difficulty;
                float before = falling.FallingSpeed.Value;
                int frames = 0;
                while (falling.FallingSpeed.Value == before && frames < 400)
                {
                    EngineLoop.Frames(1);
                    frames++;
                }
                float step = falling.FallingSpeed.Value - before;
                Assert.InRange(step, min - 0.001f, max + 0.001f);
                // A step must fall inside that difficulty's min to max, with 0.001 slack for float
                // error, and come 150 to 200 frames after the last.
                Assert.InRange(frames, 150, 200);
            }

            float target = falling.FallingSpeed.Value;
            manager.SecondsSinceLevelStarted = 10;
            Place(falling, Y(player) + 25);
            EngineLoop.Frames(1);
            // At 25 units above the player the speed is the last step's value plus 10, at 7 units
            // about plus 7 (within 0.3), at 3 units the plain value: the catch-up shrinks as the
            // object closes in and is gone when near.
            Assert.Equal(target + 10, falling.FallingSpeed.Value, 0.01f);
            Place(falling, Y(player) + 7);
            EngineLoop.Frames(1);
            Assert.Equal(target + 7, falling.FallingSpeed.Value, 0.3f);
            Place(falling, Y(player) + 3);
            EngineLoop.Frames(1);
            Assert.Equal(target, falling.FallingSpeed.Value, 0.01f);
        }

        [Fact]
        public void LevelManagerStepsTheDifficultyAtItsBeginTimesAndCountsDownToACoin()
        {
            var trace = Start.Level();
            var manager = GameplayLevelManager.Instance;
            Assert.Equal(Difficulty.Easy, manager.CurrentDifficulty);
            Assert.InRange(manager.NextDifficultyTime, 20, 30);

            // Each tuple gives the difficulty reached and the range its next begin time must fall
            // in; after Insane a next time is still set, yet pushing the clock to 1000 reaches no
            // further level.
            var steps = new[] { (Difficulty.Medium, 45, 60), (Difficulty.Hard, 80, 100), (Difficulty.Insane, 80, 100) };
            foreach (var (difficulty, nextMin, nextMax) in steps)
            {
                manager.SecondsSinceLevelStarted = manager.NextDifficultyTime;
                EngineLoop.Frames(1);
                Assert.Equal(difficulty, manager.CurrentDifficulty);
                Assert.InRange(manager.NextDifficultyTime, nextMin, nextMax);
                Assert.Contains("Event: OnLevelDifficultyChanged " + difficulty, trace.ToString());
            }
            manager.SecondsSinceLevelStarted = 1000;
            EngineLoop.Frames(1);
            Assert.Equal(Difficulty.Insane, manager.CurrentDifficulty);

            manager.SecondsSinceLevelStarted = 0;
            Object.FindObjectOfType<FallingObject>().transform.position = new Vector3(0, 100, 0);
            Assert.Equal(0, manager.NextCoinSpawnCount);
            Assert.Empty(Object.FindObjectsOfType<PlayerCollectible>());
            var player = manager.PlayerCharacterGameObject;
            // With the falling object parked at 100 and the clock at 0, moving the player 26 units
            // down makes the next frame start a countdown of 1 to 4; once a coin appears the count
            // has reached zero or below.
            player.transform.position += new Vector3(0, -26, 0);
            EngineLoop.Frames(1);
            Assert.InRange(manager.NextCoinSpawnCount, 1, 4);
            Start.Until(() => Object.FindObjectsOfType<PlayerCollectible>().Length > 0, 600);
            Assert.NotEmpty(Object.FindObjectsOfType<PlayerCollectible>());
            Assert.True(manager.NextCoinSpawnCount <= 0);
        }

        /* The same noise each time: the value rises by up to 3 with the distance since the object last spawned. */
        [Fact]
        public void AnObjectsSpawnValueRisesWithTheDistanceSinceItLastSpawned()
        {
            Start.Level();
            var info = GameplayLevelManager.Instance.LevelObjectSpawningThreads[0].LevelObjectSpawnInfos[0];
            // Reseeding the engine's random generator with 7 on every call gives each call the
            // same random part, so differences between calls leave only the distance term.
            float Value(float distance)
            {
                Random.InitState(7);
                info.LastSpawnedDistance = distance;
                return info.ComputeValue(0, Difficulty.Easy, 0, 0);
            }
            // Half the maximum distance adds 1.5, half of the 3; twice the maximum still adds only
            // 3.
            Assert.Equal(1.5f, Value(info.MaxTimenessDistance / 2) - Value(0), 3);
            Assert.Equal(3f, Value(info.MaxTimenessDistance * 2) - Value(0), 3);
        }

        [Fact]
        public void PauseStopsTheLevelsTimeAndResumeRestartsIt()
        {
            Start.Level();
            var manager = GameplayLevelManager.Instance;
            var ui = Object.FindObjectOfType<GameplayUI>();

            ui.ToogleGamePause();
            float seconds = manager.SecondsSinceLevelStarted;
            EngineLoop.Frames(60);
            Assert.True(GameManager.GameIsPaused);
            Assert.Equal(0f, Time.timeScale);
            Assert.True(ui.PauseScreenCanvasGameObject.activeSelf);
            Assert.False(ui.PauseButton.activeSelf);
            Assert.Equal(seconds, manager.SecondsSinceLevelStarted);

            ui.ToogleGamePause();
            EngineLoop.Frames(60);
            Assert.False(GameManager.GameIsPaused);
            Assert.Equal(1f, Time.timeScale);
            Assert.False(ui.PauseScreenCanvasGameObject.activeSelf);
            Assert.True(ui.PauseButton.activeSelf);
            // While paused for 60 frames the level clock stays put; after resuming, 60 frames add
            // about one second, 0.9 to 1.1.
            Assert.InRange(manager.SecondsSinceLevelStarted - seconds, 0.9f, 1.1f);
        }

        [Fact]
        public void BackToTheMainMenuFromThePauseScreenLoadsTheMainMenuBehindARunningLoadingScreen()
        {
            var trace = Start.Level();
            var ui = Object.FindObjectOfType<GameplayUI>();
            ui.ToogleGamePause();
            EngineLoop.Frames(10);
            // Only trace text written after this mark counts, so the loading screen event has to
            // come from leaving the pause screen.
            int mark = trace.ToString().Length;

            ui.BackToMainMenu();
            EngineLoop.Frames(300);

            Assert.Equal("MainMenu", EngineLoop.ActiveSceneName);
            Assert.Equal(GameConstants.Level.MainMenu, GameManager.Instance.CurrentLevel);
            Assert.Equal(1f, Time.timeScale);
            Assert.Contains("Event: OnLoadingScreenIntroduced", trace.ToString().Substring(mark));
        }

        [Fact]
        public void TutorialPanelShowsAtTheIntroductionAndStartGameHidesItWithoutASecondCharacter()
        {
            Start.Level();
            var tutorial = Object.FindObjectOfType<TutorialUI>();
            Assert.NotNull(tutorial);

            tutorial.StartGame();
            EngineLoop.Frames(10);

            Assert.False(tutorial.gameObject.activeSelf);
            // Exactly one character and one falling object after starting, so StartGame does not
            // spawn them a second time.
            Assert.Single(Object.FindObjectsOfType<PlayerCharacter>());
            Assert.Single(Object.FindObjectsOfType<FallingObject>());
        }
    }
}
