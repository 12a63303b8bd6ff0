using System.Collections.Generic;
using Assets.Scripts.Constants;
using Assets.Scripts.Managers;

namespace Example
{
    public static class LevelTexts
    {
        public static List<GameplayLevelManager.InitialLevelObjectSpawningThread> InitialThreads(GameConstants.Level level)
        {
            return new List<GameplayLevelManager.InitialLevelObjectSpawningThread>();
        }

        public static List<GameplayLevelManager.LevelObjectSpawningThread> Threads(GameConstants.Level level)
        {
            return new List<GameplayLevelManager.LevelObjectSpawningThread>();
        }
    }
}
