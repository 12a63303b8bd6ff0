/*
 * The GameplayLevel scene (camera, HUD, pause, score and tutorial screens) and the prefabs it loads per level: the level
 * manager, the background, the falling object, plus the score record line, the plain platform and the coin (the other level
 * objects are in LevelObjects.cs). Art is blank: a sprite is a one-unit box scaled by its transform.
 */
using System.Collections.Generic;
using Assets.Scripts.Constants;
using Assets.Scripts.GameScripts.GameLogic.CameraLogic;
using Assets.Scripts.GameScripts.GameLogic.Effect.CasterTargetFinder;
using Assets.Scripts.GameScripts.GameLogic.Effect.Effect;
using Assets.Scripts.GameScripts.GameLogic.Effect.EffectCaster;
using Assets.Scripts.GameScripts.GameLogic.Effect.EffectTrigger;
using Assets.Scripts.GameScripts.GameLogic.Effect.EffectTrigger.TriggerCondition;
using Assets.Scripts.GameScripts.GameLogic.LevelLogic;
using Assets.Scripts.GameScripts.GameLogic.Motor;
using Assets.Scripts.GameScripts.GameLogic.ParticleEffect;
using Assets.Scripts.GameScripts.GameLogic.PhysicsBody;
using Assets.Scripts.GameScripts.GameLogic.UI;
using Assets.Scripts.GameScripts.GameLogic.Utility;
using Assets.Scripts.GameScripts.GameViews;
using Assets.Scripts.Managers;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using static Example.Compose;
using Level = Assets.Scripts.Constants.GameConstants.Level;

namespace Example
{
    public static class Gameplay
    {
        /// <summary>
        /// LevelManager loads CoinPath through Resources.Load, so this path must stay the same as
        /// the one registered in Register.
        /// </summary>
        public const string PlainPlatformPath = "Prefabs/Levels/PlainPlatform";
        public const string CoinPath = "Prefabs/Levels/Coin";

        /// <summary>
        /// Only these three levels get a manager, a background and a falling object registered
        /// here.
        /// </summary>
        static readonly Level[] Levels = { Level.DefaultLevel, Level.LEDLevel, Level.FarmLevel };

        public static void Register()
        {
            EngineLoop.RegisterScene("GameplayLevel", Scene);
            EngineLoop.RegisterResource(PlainPlatformPath, PlainPlatform);
            EngineLoop.RegisterResource(CoinPath, Coin);
            LevelObjects.Register();
            // The score record line is a thin strip as wide as the backdrop, 5.625 units.
            EngineLoop.RegisterResource(GameplayLevelManager.ScoreRecordLinePrefabPath, () => Sprite("ScoreRecordLine", null, Vector3.zero, new Vector3(5.625f, 0.05f, 1)));
            foreach (var level in Levels)
            {
                // For FarmLevel the folder is LevelPrefabsFolderPath + "FarmLevel/FarmLevel", and
                // each prefab name is appended to that.
                string folder = GameplayLevelManager.LevelPrefabsFolderPath + level + "/" + level;
                // Each foreach iteration has its own level variable, so every registered factory
                // builds its own level.
                EngineLoop.RegisterResource(folder + "LevelManager", () => LevelManager(level));
                EngineLoop.RegisterResource(folder + GameplayLevelManager.LevelBackgroundPrefabName, () => Background(level));
                EngineLoop.RegisterResource(folder + GameplayLevelManager.LevelFallObjectPrefabNmae, () => Falling(level));
            }
        }

        static void Scene()
        {
            var camera = MainCamera();
            // The camera follows its target only vertically, and the finder below supplies the
            // player character as that target.
            Add<CasterTransformFollowTargetVertical>(camera, ("Damping", 5f));
            Add<GameplayPlayerCharacterCameraFinder>(camera, ("FinderCollectionMethod", EffectCasterTargetFinder.FinderCollectionType.ChangeFirstTarget));
            Add<CameraInvisibleWallAdjust>(camera,
                ("LeftInvisibleWall", Wall("LeftInvisibleWall", camera)),
                ("RightInvisibleWall", Wall("RightInvisibleWall", camera)));

            // The tutorial canvas starts inactive; GameplayUI receives it as TutorialPanel.
            var tutorial = CanvasGo("TutorialUI", null, false);
            Add<TutorialUI>(tutorial);
            Ui<Button>("StartButton", tutorial);
            var hints = Go("TutorialImages", tutorial);
            // The three hint images are made by Hint, so they start with their Image disabled.
            Add<TutorialImage>(hints, ("Delay", 0.5f), ("Image1", Hint("LeftTapHint", hints)), ("Image2", Hint("RightTapHint", hints)), ("Image3", Hint("HandHint", hints)));

            var hud = CanvasGo("GameplayUI", null, true);
            // The pause canvas sits under the HUD and starts inactive.
            var pause = CanvasGo("PauseScreenCanvas", hud, false);
            Ui<Button>("ResumeButton", pause);
            Ui<Button>("MainMenuButton", pause);
            var coinIcon = Ui<Image>("CoinIcon", hud);
            coinIcon.transform.localPosition = new Vector3(-420, 880, 0);
            Add<GameplayUI>(hud,
                ("PauseScreenCanvasGameObject", pause),
                ("PauseButton", Ui<Button>("PauseButton", hud).gameObject),
                ("CoinIconImage", coinIcon),
                ("CoinAmountText", Ui<Text>("CoinAmount", hud)),
                ("ScoreText", Ui<Text>("Score", hud)),
                ("TutorialPanel", tutorial));

            // The score screen root stays active while its canvas starts inactive.
            var scoreScreen = Go("ScoreScreen");
            var normal = CanvasGo("NormalScoreCanvas", scoreScreen, false);
            var giftButton = Ui<Button>("GiftButton", normal);
            giftButton.gameObject.AddComponent<Animator>();
            var rewardSlider = Ui<Slider>("RewardSlider", normal);
            Ui<Button>("MainMenuButton", normal);
            Ui<Button>("RetryButton", normal);
            // The new record text and the ads button also start inactive.
            Add<ScoreScreen>(scoreScreen,
                ("NormalScoreCanvasGameObject", normal),
                ("NormalScoreText", Ui<Text>("NormalScore", normal)),
                ("NewRecordText", Ui<Text>("NewRecord", normal, false)),
                ("GiftButton", giftButton),
                ("RewardSlider", rewardSlider),
                ("RewardBoostSlider", Ui<Slider>("RewardBoostSlider", normal)),
                ("RewardSliderHandle", Ui<Image>("Handle", rewardSlider.gameObject)),
                ("AdsButton", Ui<Button>("AdsButton", normal, false).gameObject),
                ("ButtonPressedSound", Clip("ButtonPressed")),
                ("ButtonReleasedSound", Clip("ButtonReleased")),
                ("ScoreUpSoundEffect", Clip("ScoreUp")),
                ("NewRecordSoundEffect", Clip("NewRecord")),
                ("NormalScoreSoundEffect", Clip("NormalScore")),
                ("GiftBoxButtonPopSoundEffect", Clip("GiftBoxButtonPop")));
        }

        static GameObject LevelManager(Level level)
        {
            var manager = Go(level + "LevelManager");
            // The coin prefab is loaded here, so CoinPath must be registered before a level
            // manager is built. The pool holds 5 coins.
            var coinFactory = Add<PrefabFactory>(Go("CoinFactory", manager), ("PrefabGameObject", Resources.Load(CoinPath)), ("PoolAmount", 5));
            Add<GameplayLevelManager>(manager,
                ("LevelName", level.ToString()),
                ("Level", level),
                ("InitialLevelObjectSpawningThreads", LevelTexts.InitialThreads(level)),
                ("LevelObjectSpawningThreads", LevelTexts.Threads(level)),
                ("LevelObjectTextInfos", LevelObjects.TextInfos()),
                ("CoinFactory", coinFactory));
            var particles = Add<GameplayCharacterParticleSystemManager>(Go("ParticleSystemManager", manager));
            // Each name is both the field set on the particle manager and the particle object's
            // name. A name with no matching field makes Set throw.
            foreach (var name in new[] { "LandingDust", "MovingDust", "BurnParticle", "ElectricShock", "Freeze", "GenericHit", "MovingWind", "Speedy", "OnFire" })
                Set(particles, name, Particle(name));
            return manager;
        }

        /* The collector rides here because the game parents the background to the camera: it takes back what rises above the screen.
           The props are scattered and sized anew each load. */
        static GameObject Background(Level level)
        {
            var background = Go(level + "Background");
            // By depth, the backdrop sits at z 20, the props at 15 and the collector at 10, all
            // further back than the camera's view plane.
            var backdrop = Sprite("Backdrop", background, new Vector3(0, 0, 20), new Vector3(5.625f, 10, 1));
            backdrop.GetComponent<SpriteRenderer>().color = level == Level.DefaultLevel
                ? new Color(0.6f, 0.8f, 1f) : level == Level.LEDLevel ? new Color(0.1f, 0.1f, 0.2f) : new Color(0.7f, 0.9f, 0.5f);
            backdrop.AddComponent<WidthScaledSpriteGameView>();
            for (int i = 0; i < 3; i++)
            {
                // The three props start at y 3, 0 and -3 before their random shift.
                var prop = Sprite("Prop" + i, background, new Vector3(0, 3 - 3 * i, 15), new Vector3(1, 0.5f, 1));
                prop.AddComponent<BackgroundPropScaling>();
                Add<RandomShiftPositionOnInitialized>(prop, ("XScreenPercentageMin", -0.4f), ("XScreenPercentageMax", 0.4f),
                    ("YScreenPercentageMin", -0.1f), ("YScreenPercentageMax", 0.1f));
            }
            var collector = Go("LevelPrefabCollector", background);
            // The collector is a trigger box 10 by 2 units, placed 30 units above the background's
            // origin.
            collector.transform.localPosition = new Vector3(0, 30, 10);
            collector.transform.localScale = new Vector3(10, 2, 1);
            collector.AddComponent<BoxCollider2D>().isTrigger = true;
            collector.AddComponent<LevelPrefabCollector>();
            return background;
        }

        static GameObject Falling(Level level)
        {
            // The falling object is a 6 by 1.2 box, since a sprite is one unit scaled by its
            // transform.
            var falling = Sprite(level + "FallingObject", null, Vector3.zero, new Vector3(6, 1.2f, 1));
            falling.tag = "FallingObject";
            falling.AddComponent<BoxCollider2D>();
            falling.AddComponent<FallingObjectPhysicsBody>();
            falling.AddComponent<RigidMotor>();
            falling.AddComponent<EffectCaster>();
            // Its body meets the player character alone; its sensor, on the default layer, finds the platforms it passes through.
            var sensor = Go("PlatformSensor", falling);
            sensor.AddComponent<BoxCollider2D>().isTrigger = true;
            Add<TriggerEnterFinder>(falling, ("TargetTags", new List<string> { "Platform" }),
                ("FinderCollectionMethod", EffectCasterTargetFinder.FinderCollectionType.ChangeFirstTarget));
            var mover = Go("MoveDown", falling);
            // RigidMoveDown and FallingObject hold this same GameValue, so a change made through
            // one is seen by the other.
            var speed = Value(mover);
            var moveDown = Add<RigidMoveDown>(mover, ("Speed", speed), ("ApplyTargetType", ApplyToTargetsEffect.TargetType.Caster));
            Add<UpdateEffectTrigger>(mover);
            Effects(mover, (0, moveDown));
            var audio = falling.AddComponent<AudioSource>();
            audio.clip = Clip("FallingObjectMoving");
            // The falling object's start height is 20.
            Add<FallingObject>(falling,
                ("FallingSpeed", speed),
                ("CharacterKillMethod", FallingObject.KillMethod.Hit),
                ("InitialPosY", 20f),
                ("AudioSource", audio),
                ("HitCharacterSound", Clip("FallingObjectHit")),
                ("JsonTextAsset", Resources.Load("TextAssets/FallingObjects")));
            return falling;
        }

        static GameObject PlainPlatform()
        {
            // The platform's width is a quarter of the 5.625 backdrop, 1.40625 units, the same
            // share as its ScreenWidthPercentage of 0.25.
            var platform = Sprite("PlainPlatform", null, Vector3.zero, new Vector3(5.625f * 0.25f, 0.3f, 1));
            platform.tag = "Platform";
            platform.AddComponent<BoxCollider2D>();
            platform.AddComponent<WidthScaledSpriteGameView>();
            Add<Platform>(platform,
                ("CoinSpawnable", true),
                ("UseLandingParticle", true), ("LandingParticleEmission", 1f), ("LandingParticleTime", 1f),
                ("UseMovingParticle", true), ("MovingParticleEmission", 0.5f), ("MovingParticleTime", 0.5f), ("MovingParticleCoolDown", 0.2f),
                ("ParticleColor", new Color(0.6f, 0.5f, 0.4f)),
                ("PlatformLandingSound", Clip("PlatformLanding")));
            // 'P' marks this platform in the level text, and 15 are pooled.
            Add<LevelObjectTextInfo>(platform, ("ObjectType", 'P'), ("ScreenWidthPercentage", 0.25f), ("PoolAmount", 15));
            return platform;
        }

        static GameObject Coin()
        {
            var coin = Sprite("Coin", null, Vector3.zero, new Vector3(0.4f, 0.4f, 1));
            // The coin's collider is a trigger, so the player passes through it while the finder
            // still sees the contact.
            coin.AddComponent<BoxCollider2D>().isTrigger = true;
            Add<PlayerCollectible>(coin, ("CollectEffect", Particle("CoinSparkle")), ("CollectSoundEffect", Clip("CoinCollected")));
            coin.AddComponent<EffectCaster>();
            Add<TriggerEnterFinder>(coin, ("TargetTags", new List<string> { "Player" }),
                ("FinderCollectionMethod", EffectCasterTargetFinder.FinderCollectionType.ChangeFirstTarget));
            var collected = Go("Collected", coin);
            var collect = Add<TriggerOnPlayerCollectedCoin>(collected, ("CoinAmount", 1));
            var sound = Add<PlayCharacterSoundEffect>(collected, ("SoundEffect", CharacterSoundEffect.CoinCollected));
            var destroy = Add<DestroyTarget>(collected, ("ApplyTargetType", ApplyToTargetsEffect.TargetType.Caster));
            Add<OnPlayerCharacterGetCollectibleTrigger>(collected);
            // Crediting the coin and the sound have order 0 and the destroy has order 1, so the
            // coin is counted before it is removed.
            Effects(collected, (0, collect), (0, sound), (1, destroy));
            Add<OneTimeOnlyPerTargetFirstTarget>(collected);
            return coin;
        }

        static GameObject Particle(string name)
        {
            var particle = Go(name);
            particle.AddComponent<ParticleSystem>();
            // Each particle object is given a one-second lifetime.
            Add<ParticleEffect>(particle, ("UseLifeTime", true), ("LifeTime", 1f));
            return particle;
        }

        internal static GameObject Sprite(string name, GameObject parent, Vector3 position, Vector3 scale)
        {
            // Position and scale are local, so they are relative to the parent when one is given.
            var go = Go(name, parent);
            go.transform.localPosition = position;
            go.transform.localScale = scale;
            go.AddComponent<SpriteRenderer>();
            return go;
        }

        static GameObject Wall(string name, GameObject camera)
        {
            var wall = Go(name, camera);
            // At local z 10 under a camera at z -10, the walls sit on the z 0 plane; each is 0.2
            // wide and 12 tall.
            wall.transform.localPosition = new Vector3(0, 0, 10);
            wall.transform.localScale = new Vector3(0.2f, 12, 1);
            wall.AddComponent<BoxCollider2D>();
            return wall;
        }

        static GameObject CanvasGo(string name, GameObject parent, bool active)
        {
            var go = Go(name, parent, active);
            go.AddComponent<Canvas>();
            return go;
        }

        static T Ui<T>(string name, GameObject parent, bool active = true) where T : Component
        {
            // The component is returned rather than the object, so callers can pass it straight
            // into a field.
            return Go(name, parent, active).AddComponent<T>();
        }

        static Image Hint(string name, GameObject parent)
        {
            var image = Ui<Image>(name, parent);
            // The hint starts disabled.
            image.enabled = false;
            return image;
        }

        internal static AudioClip Clip(string name)
        {
            // The clip is blank, carrying only its name.
            return new AudioClip { name = name };
        }
    }
}
