using Assets.Scripts.Managers;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Tests
{
    public class CharacterTests
    {
        [Fact]
        public void TapsLeftAndRightOfTheCharacterPushItThatWay()
        {
            Start.Game(Start.NewDataFolder());
            for (int i = 0; i < 600 && !(GameplayLevelManager.Instance != null && GameplayLevelManager.Instance.LevelInProcess); i++)
                EngineLoop.Frames(1);
            var character = GameplayLevelManager.Instance.PlayerCharacterGameObject.transform;

            float start = character.position.x;
            Tap(100);
            float afterLeft = character.position.x;
            Tap(980);

            Assert.True(afterLeft < start - 0.3f, start + " -> " + afterLeft);
            Assert.True(character.position.x > afterLeft + 0.3f, afterLeft + " -> " + character.position.x);
        }

        static void Tap(float x)
        {
            EngineLoop.QueueTouch(new Touch { phase = TouchPhase.Began, position = new Vector2(x, 960) });
            EngineLoop.Frames(1);
            EngineLoop.QueueTouch(new Touch { phase = TouchPhase.Ended, position = new Vector2(x, 960) });
            EngineLoop.Frames(30);
        }
    }
}
