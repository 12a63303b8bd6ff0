/*
 * A level's spawning threads as the level editor would have set them on its level manager: read from
 * Resources/TextAssets/LevelObjects/<Level>.json, each spawn info with its level object text parsed.
 */
using System.Collections.Generic;
using System.Text.Json;
using Assets.Scripts.Constants;
using Assets.Scripts.Managers;
using Assets.Scripts.ScripableObjects.LevelObjectTextSpawnModifiers;
using UnityEngine;

namespace Example
{
    public static class LevelTexts
    {
        /// <summary>
        /// Shared by the level files and the texts they name: FarmLevel reads
        /// TextAssets/LevelObjects/FarmLevel, and a spawn info named Foo reads
        /// TextAssets/LevelObjects/Foo.
        /// </summary>
        const string Folder = "TextAssets/LevelObjects/";

        public static List<GameplayLevelManager.InitialLevelObjectSpawningThread> InitialThreads(GameConstants.Level level)
        {
            // Each call loads and parses the level file again; InitialThreads and Threads read
            // different arrays of the same file.
            return Read<GameplayLevelManager.InitialLevelObjectSpawningThread>(level, "InitialThreads");
        }

        public static List<GameplayLevelManager.LevelObjectSpawningThread> Threads(GameConstants.Level level)
        {
            return Read<GameplayLevelManager.LevelObjectSpawningThread>(level, "Threads");
        }

        /// <summary>
        /// The new() constraint lets one reader build either thread type; fields only the initial
        /// kind has are set after a type test.
        /// </summary>
        static List<T> Read<T>(GameConstants.Level level, string key) where T : GameplayLevelManager.LevelObjectSpawningThread, new()
        {
            // A missing asset leaves this null and reading its text throws; a missing property
            // makes GetProperty throw KeyNotFoundException.
            var asset = (TextAsset)Resources.Load(Folder + level);
            var threads = new List<T>();
            foreach (var json in JsonDocument.Parse(asset.text).RootElement.GetProperty(key).EnumerateArray())
            {
                // Every thread keeps the whole level file as its PrefabTextInfo.
                var thread = new T
                {
                    ThreadName = json.GetProperty("ThreadName").GetString(),
                    Index = json.GetProperty("Index").GetInt32(),
                    PrefabTextInfo = asset,
                    InitialLevelObjectSpawnPosY = json.GetProperty("InitialLevelObjectSpawnPosY").GetSingle(),
                    LevelObjectSpawnInfos = new List<GameplayLevelManager.LevelObjectSpawnInfo>()
                };
                // Only initial threads carry SpawnTime, so the plain Threads array needs no such
                // property.
                if (thread is GameplayLevelManager.InitialLevelObjectSpawningThread initial)
                    initial.SpawnTime = json.GetProperty("SpawnTime").GetInt32();
                foreach (var info in json.GetProperty("LevelObjectSpawnInfos").EnumerateArray())
                {
                    var name = info.GetProperty("Name").GetString();
                    // Each info's modifier list is parsed from its own text asset at read time, so
                    // a name with no matching text asset fails the whole read.
                    thread.LevelObjectSpawnInfos.Add(new GameplayLevelManager.LevelObjectSpawnInfo
                    {
                        Name = name,
                        LevelObjectTextSpawnModifierList = LevelObjectTextSpawnModifierList.Parse(((TextAsset)Resources.Load(Folder + name)).text),
                        Difficulty = info.GetProperty("Difficulty").GetSingle(),
                        Randomness = info.GetProperty("Randomness").GetSingle(),
                        MaxTimenessDistance = info.GetProperty("MaxTimenessDistance").GetSingle(),
                        Rewardness = info.GetProperty("Rewardness").GetSingle(),
                        Funiness = info.GetProperty("Funiness").GetSingle()
                    });
                }
                threads.Add(thread);
            }
            // An empty array yields an empty list, and the order follows the JSON array.
            return threads;
        }
    }
}
