/*
 * Starts the game through the example's own composition on a fresh data folder and collects the trace.
 */
using System;
using System.IO;
using Example;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    static class Start
    {
        public static string NewDataFolder()
        {
            return Path.Combine(Path.GetTempPath(), "chicken-tests", Guid.NewGuid().ToString("N"));
        }

        public static StringWriter Game(string dataFolder, int frames = 0)
        {
            var trace = new StringWriter();
            EngineLoop.Output = trace;
            Example.Game.Start(dataFolder, 1);
            EngineLoop.Frames(frames);
            return trace;
        }
    }
}
