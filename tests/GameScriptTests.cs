using System.Collections.Generic;
using Assets.Scripts.Attributes;
using Assets.Scripts.Constants;
using Assets.Scripts.GameScripts;
using Assets.Scripts.Managers;
using Assets.Scripts.Utility;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class Probe : GameScript
    {
        public readonly List<string> Received = new List<string>();

        [GameEvent(GameEvent.OnLanguageChanged)]
        public void OnLanguageChanged(LocalizationManager.Language language)
        {
            Received.Add("language " + language);
        }

        [GameEvent(GameEvent.ShowScoreScreen)]
        public void ShowScoreScreen(int score, bool record)
        {
            Received.Add("score " + score + " " + record);
        }

        [GameScriptEvent(GameScriptEvent.ChangeCharacterSlipperiness)]
        public void ChangeCharacterSlipperiness(float force, float time)
        {
            Received.Add("slip " + force + " " + time);
        }

        public void Raise(GameEvent gameEvent, params object[] args)
        {
            TriggerGameEvent(gameEvent, args);
        }
    }

    public class ProbeWithoutBaseFirstTimeInitialize : Probe
    {
        protected override void FirstTimeInitialize()
        {
        }
    }

    public class GameScriptTests
    {
        static T Spawn<T>(string name, GameObject parent = null) where T : Component
        {
            var go = new GameObject(name);
            if (parent != null)
                go.transform.SetParent(parent.transform, false);
            return go.AddComponent<T>();
        }

        [Fact]
        public void GameEventReachesEveryLiveScriptWithItsArguments()
        {
            Start.Game(Start.NewDataFolder());
            var first = Spawn<Probe>("first");
            var second = Spawn<ProbeWithoutBaseFirstTimeInitialize>("second");
            var inactive = Spawn<Probe>("inactive");
            inactive.gameObject.SetActive(false);

            LocalizationManager.Instance.ChangeLanguage(LocalizationManager.Language.English);
            first.Raise(GameEvent.ShowScoreScreen, 7, true);

            Assert.Equal(new[] { "language English", "score 7 True" }, first.Received);
            Assert.Equal(new[] { "language English", "score 7 True" }, second.Received);
            Assert.Empty(inactive.Received);
        }

        [Fact]
        public void GameScriptEventReachesTheObjectAndItsDescendantsOnly()
        {
            Start.Game(Start.NewDataFolder());
            var parent = Spawn<Probe>("parent");
            var target = Spawn<Probe>("target", parent.gameObject);
            var child = Spawn<Probe>("child", target.gameObject);
            var grandchild = Spawn<Probe>("grandchild", child.gameObject);
            var sibling = Spawn<Probe>("sibling", parent.gameObject);

            target.gameObject.TriggerGameScriptEvent(GameScriptEvent.ChangeCharacterSlipperiness, new object[] { 2f, 3f });
            grandchild.TriggerGameScriptEvent(GameScriptEvent.ChangeCharacterSlipperiness, 4f, 5f);

            Assert.Equal(new[] { "slip 2 3" }, target.Received);
            Assert.Equal(new[] { "slip 2 3" }, child.Received);
            Assert.Equal(new[] { "slip 2 3", "slip 4 5" }, grandchild.Received);
            Assert.Empty(parent.Received);
            Assert.Empty(sibling.Received);
        }
    }
}
