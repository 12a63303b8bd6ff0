/*
 * Starts the game through the example's own composition on a fresh data folder and collects the trace.
 */
using System;
using System.IO;
using System.Reflection;
using Assets.Scripts.Managers;
using Example;
using UnityEngine.StandIn;
using Xunit;
using Xunit.Sdk;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: Tests.RemoveDataFolders]

namespace Tests
{
    static class Start
    {
        internal static readonly string DataFolders = Path.Combine(Path.GetTempPath(), "chicken-tests");

        public static string NewDataFolder()
        {
            return Path.Combine(DataFolders, Guid.NewGuid().ToString("N"));
        }

        public static StringWriter Game(string dataFolder, int frames = 0, bool testing = false)
        {
            var trace = new StringWriter();
            EngineLoop.Output = trace;
            Example.Game.Start(dataFolder, 1, testing);
            EngineLoop.Frames(frames);
            return trace;
        }

        /// <summary>A returning player's start on the data folder: a start that marks the tutorial played and makes the given
        /// changes to the saved data, then one at the main menu.</summary>
        public static StringWriter ReturningPlayer(string dataFolder, int frames = 150, Action<PlayerPrefManager> prepare = null)
        {
            Game(dataFolder, 1);
            PlayerPrefManager.Instance.SetTutorialPlayed();
            prepare?.Invoke(PlayerPrefManager.Instance);
            EngineLoop.Quit();
            return Game(dataFolder, frames);
        }

        /// <summary>Steps frames until done, at most limit of them; whether it is done.</summary>
        public static bool Until(Func<bool> done, int limit = 1200)
        {
            for (int i = 0; i < limit && !done(); i++)
                EngineLoop.Frames(1);
            return done();
        }

        /// <summary>A first-time player's start, run until the level is in process.</summary>
        public static StringWriter Level()
        {
            var trace = Game(NewDataFolder());
            Assert.True(Until(() => GameplayLevelManager.Instance != null && GameplayLevelManager.Instance.LevelInProcess));
            return trace;
        }
    }

    /* Removes the data folders a test made when it ends. */
    [AttributeUsage(AttributeTargets.Assembly)]
    sealed class RemoveDataFoldersAttribute : BeforeAfterTestAttribute
    {
        public override void After(MethodInfo methodUnderTest)
        {
            if (Directory.Exists(Start.DataFolders))
                Directory.Delete(Start.DataFolders, true);
        }
    }
}
