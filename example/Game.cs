/*
 * Starts the game as the engine would: a fresh engine on a data folder, the registered scenes, and a trace
 * line for each GameEvent the game raises. Tests start the game the same way.
 */
using System;
using System.IO;
using System.Linq;
using Assets.Scripts.Constants;
using Layers = Assets.Scripts.Constants.LayerConstants.LayerMask;
using Assets.Scripts.GameScripts;
using UnityEngine;
using UnityEngine.StandIn;

namespace Example
{
    public static class Game
    {
        public static void Start(string dataFolder, int? seed = null, bool testing = false)
        {
            EngineLoop.Reset();
            Directory.CreateDirectory(dataFolder);
            EngineLoop.DataPath = dataFolder;
            if (seed.HasValue)
                UnityEngine.Random.InitState(seed.Value);
            GameScript.GameEventTriggered -= Trace;
            GameScript.GameEventTriggered += Trace;
            // The project's physics settings: the falling object meets the player character alone.
            for (int layer = 0; layer < 32; layer++)
                Physics2D.IgnoreLayerCollision(Layers.FallingObject, layer, layer != Layers.PlayerCharacter);
            Scenes.Register(testing);
            EngineLoop.Boot();
        }

        static void Trace(GameEvent gameEvent, object[] args)
        {
            EngineLoop.Print("Event: " + gameEvent + (args.Length == 0 ? "" : " " + string.Join(" ", args.Select(a => a == null ? "null" : a.ToString()))));
        }
    }
}
