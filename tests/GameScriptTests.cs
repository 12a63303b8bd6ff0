/*
 * Checks that events spread only as far as they should: a language change must rewrite the main
 * menu's active localized text and leave alone the settings entry found only with inactive
 * children included, and a game-script event sent to an object must change that object and its
 * children but not its parent or a sibling. Each test reads or blanks values first and compares
 * exact results after.
 */
using System.Linq;
using Assets.Scripts.Constants;
using Assets.Scripts.GameScripts.GameLogic.Effect.EffectTrigger;
using Assets.Scripts.GameScripts.GameLogic.LevelLogic;
using Assets.Scripts.GameScripts.GameLogic.UI;
using Assets.Scripts.Managers;
using Assets.Scripts.Utility;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class GameScriptTests
    {
        [Fact]
        public void AGameEventReachesEveryLiveScriptAndNoInactiveOne()
        {
            Start.ReturningPlayer(Start.NewDataFolder());
            var menu = Object.FindObjectOfType<MainMenu>();
            var play = menu.PlayButton.GetComponentsInChildren<LocalizationText>().Single().GetComponent<Text>();
            var sound = menu.SettingPanel.GetComponentsInChildren<LocalizationText>(true)[0].GetComponent<Text>();
            // Blanking both texts first means "Play" can only come back through the language
            // change, and the settings entry staying empty shows the change never reached it.
            play.text = sound.text = "";

            LocalizationManager.Instance.ChangeLanguage(LocalizationManager.Language.English);

            Assert.Equal("Play", play.text);
            Assert.Equal("", sound.text);
        }

        [Fact]
        public void AGameScriptEventReachesTheObjectAndItsChildrenButNoSiblingOrParent()
        {
            Start.Level();
            var character = GameplayLevelManager.Instance.PlayerCharacterGameObject;
            var player = character.GetComponent<PlayerCharacter>();
            float midAir = player.LeftMidAirMovementSpeed.Value, platform = player.LeftPlatformMovementSpeed.Value;

            // As the ice platform's effect does: the character hands it on to its push triggers under it.
            character.TriggerGameScriptEvent(GameScriptEvent.ChangeCharacterSlipperiness, 2f, 0.5f);
            Assert.Equal(midAir + 2, player.LeftMidAirMovementSpeed.Value);
            Assert.Equal(platform + 2, player.LeftPlatformMovementSpeed.Value);

            var midAirPush = character.GetComponentsInChildren<PlayerInputTrigger>().Single(t => t.name == "MidAirPushLeft").gameObject;
            midAirPush.TriggerGameScriptEvent(GameScriptEvent.ChangeRigidPushLeftForceAndTime, 3f, 0f);
            midAirPush.TriggerGameScriptEvent(GameScriptEvent.ChangeCharacterSlipperiness, 5f, 0f);
            // Mid-air speed ends at its start plus 5, not plus 7, so the child's change replaces
            // the character's earlier offset; platform speed still at plus 2 shows the event went
            // no further than this child.
            Assert.Equal(midAir + 5, player.LeftMidAirMovementSpeed.Value);
            Assert.Equal(platform + 2, player.LeftPlatformMovementSpeed.Value);
        }
    }
}
