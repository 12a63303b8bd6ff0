/*
 * The scenes and prefabs the game loads, composed from the game's own components with the values a
 * designer would set. Build index 0 is the boot scene.
 */
using Assets.Scripts.GameScripts.GameLogic.UI;
using Assets.Scripts.GameScripts.GameLogic.Utility;
using Assets.Scripts.Managers;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using static Example.Compose;

namespace Example
{
    /// <summary>
    /// Registers the scene builders under their names, so EngineLoop can run a scene's builder when
    /// that scene loads.
    /// </summary>
    public static class Scenes
    {
        public static void Register(bool testing = false)
        {
            // The lambda captures the testing flag given to Register, so Boot sees that value
            // whenever the boot scene is built.
            EngineLoop.RegisterScene("Boot", () => Boot(testing));
            Gameplay.Register();
            Characters.Register();
            Menu.Register();
            Gifts.Register();
            Testing.Register();
        }

        static void Boot(bool testing)
        {
            MainCamera();

            // Each name and value pair sets the named field on the new component. Here
            // GameConstant gets the asset that Resources.Load finds at TextAssets/GameConstants,
            // which is null if no asset is at that path.
            Add<GameManager>(Go("GameManager"), ("GameConstant", Resources.Load("TextAssets/GameConstants")));
            Add<PlayerPrefManager>(Go("PlayerPrefManager"));
            Add<LocalizationManager>(Go("LocalizationManager"));
            Add<AudioManager>(Go("AudioManager"));
            Add<AdsManager>(Go("AdsManager"));
            Add<AnalyticsManager>(Go("AnalyticsManager"), ("AnalyticsOn", true));
            Add<GlobalEventManager>(Go("GlobalEventManager"));
            Add<SocialManager>(Go("SocialManager"));
            Add<IAPManager>(Go("IAPManager"));
            Add<TouchInputManager>(Go("TouchInputManager"));

            // The loading screen's canvas, panel, logo and particle system are built first, so
            // that LoadingScreenLogic can be given each of them by field name when it is added.
            var canvas = Go("LoadingScreenCanvas");
            canvas.AddComponent<Canvas>();
            var panel = Go("LoadingScreenPanel", canvas, false);
            panel.AddComponent<Image>();
            var logo = Go("LoadingScreenLogo", canvas, false);
            logo.AddComponent<Image>();
            var particles = Go("LoadingScreenParticles", canvas).AddComponent<ParticleSystem>();
            Add<LoadingScreenLogic>(Go("LoadingScreen"),
                ("LoadingScreenCanvasGameObject", canvas),
                ("LoadingScreenPanel", panel),
                ("LoadingScreenLogo", logo),
                ("LoadingScreenParticleSystem", particles));
            // The TestingToken object exists only when Register was called with testing set to
            // true.
            if (testing)
                Go("TestingToken").AddComponent<TestingToken>();
        }
    }
}
