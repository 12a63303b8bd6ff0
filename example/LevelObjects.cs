/*
 * The level objects beside the plain platform and the coin, each named in the level texts by its letter:
 *   S the ice platform: slippery while the chicken stands on it;
 *   Z the electric platform: shocks and stuns what stands on it, sparking, until its charge is spent;
 *   X the breaking platform: trembles, shrinks and goes once landed on, or at once when the falling object reaches it;
 *   J the bouncy pad: scattered across its row, it pushes the chicken up, unless it hangs past a screen side;
 *   T the storm cloud: a zone the chicken falls through, stunned while inside.
 * Each holds an effect caster and under it the effect triggers with their conditions and effects.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.GameScripts.GameLogic.Effect.Effect;
using Assets.Scripts.GameScripts.GameLogic.Effect.Effect.EffectActivateCondition;
using Assets.Scripts.GameScripts.GameLogic.Effect.EffectCaster;
using Assets.Scripts.GameScripts.GameLogic.Effect.EffectTrigger;
using Assets.Scripts.GameScripts.GameLogic.Effect.EffectTrigger.TriggerCondition;
using Assets.Scripts.GameScripts.GameLogic.LevelLogic;
using Assets.Scripts.GameScripts.GameLogic.Motor;
using Assets.Scripts.GameScripts.GameLogic.Utility;
using Assets.Scripts.GameScripts.GameViews;
using Assets.Scripts.Utility;
using Assets.Scripts.Utility.GameValue;
using UnityEngine;
using UnityEngine.StandIn;
using static Example.Compose;
using CasterEvent = Assets.Scripts.GameScripts.GameLogic.Effect.EffectCaster.EffectCaster.EffectCasterEventType;
using Character = Assets.Scripts.Constants.GameConstants.PlayerCharacter;
using Effect = Assets.Scripts.GameScripts.GameLogic.Effect.Effect.Effect;
using Particle = Assets.Scripts.Managers.GameplayCharacterParticleSystemManager.CharacterParticleEffect;
using Target = Assets.Scripts.GameScripts.GameLogic.Effect.Effect.ApplyToTargetsEffect.TargetType;

namespace Example
{
    public static class LevelObjects
    {
        public const string IcePath = "Prefabs/Levels/IcePlatform";
        public const string ElectricPath = "Prefabs/Levels/ElectricPlatform";
        public const string BreakingPath = "Prefabs/Levels/BreakingPlatform";
        public const string BouncyPath = "Prefabs/Levels/BouncyPlatform";
        public const string StormPath = "Prefabs/Levels/StormCloud";

        static readonly List<float> Thirds = new List<float> { 1 / 3f, 1 / 3f, 1 / 3f };

        public static void Register()
        {
            EngineLoop.RegisterResource(IcePath, Ice);
            EngineLoop.RegisterResource(ElectricPath, Electric);
            EngineLoop.RegisterResource(BreakingPath, Breaking);
            EngineLoop.RegisterResource(BouncyPath, Bouncy);
            EngineLoop.RegisterResource(StormPath, Storm);
        }

        /* What a level manager lists in its LevelObjectTextInfos: the plain platform and each kind here. */
        public static List<LevelObjectTextInfo> TextInfos()
        {
            return new[] { Gameplay.PlainPlatformPath, IcePath, ElectricPath, BreakingPath, BouncyPath, StormPath }
                .Select(path => ((GameObject)Resources.Load(path)).GetComponent<LevelObjectTextInfo>()).ToList();
        }

        static GameObject Ice()
        {
            var ice = Solid("IcePlatform", 'S', new Color(0.75f, 0.9f, 1f), true);
            Add<RandomEnableOneOnInitialized>(ice, ("RandomChoosenGameObjects", Decor(ice, "Frost")), ("Chances", Thirds));
            var freeze = Trigger<OnPlayerCharacterEnterPlatformTrigger>(ice, "Freeze");
            Add<GamePlayLevelInProcess>(freeze);
            Effects(freeze,
                (0, Add<ChangeCharacterSlipperiness>(freeze, ("ApplyTargetType", Target.TriggerFirstTarget), ("Force", 3f), ("Time", 0.5f))),
                (0, Burst(freeze, Particle.Freeze)));
            var thaw = Trigger<OnPlayerCharacterLeavePlatformTrigger>(ice, "Thaw");
            Effects(thaw, (0, Add<ReturnCharacterToOriginalSlipperiness>(thaw, ("ApplyTargetType", Target.TriggerFirstTarget))));
            return ice;
        }

        /* While the chicken stands on it, a shock each half second, at most two at once: each stuns it through a one-second wait
           (two at once share that wait) and sparks when it runs alone. The platform counts the stuns it dealt: six spend it. */
        static GameObject Electric()
        {
            var electric = Solid("ElectricPlatform", 'Z', new Color(1f, 0.9f, 0.3f), false);
            var shock = Trigger<OnPlayerCharacterStayOnPlatformTrigger>(electric, "Shock");
            Add<CoolDown>(shock, ("CoolDownTimeDispatcher", Add<TimeDispatcher>(shock, ("TimeInterval", 0.5f))));
            Add<ActivatingCountLessThan>(shock, ("Count", 2));
            Add<CasterEventCountLessThan>(shock, ("EventType", CasterEvent.CharacterStunned), ("Count", 6));
            var spark = Burst(shock, Particle.ElectricShock);
            Add<TriggerActivatingCountLessThan>(shock, ("Effect", spark), ("LessThanCount", 2));
            var clip = Gameplay.Clip("ElectricShock");
            Effects(shock,
                (0, Stun<RegisterTargetCasterEvent>(shock, Target.TriggerFirstTarget, clip)),
                (0, Stun<RegisterTargetCasterEvent>(shock, Target.Caster, clip)),
                (0, spark),
                (1, Fresh<WaitForSecond>(shock, ("WaitTime", 1f))),
                (2, Stun<UnregisterTargetCasterEvent>(shock, Target.TriggerFirstTarget, null)));
            return electric;
        }

        /* The crust the caster holds as its target trembles under the chicken before the platform goes. */
        static GameObject Breaking()
        {
            var breaking = Solid("BreakingPlatform", 'X', new Color(0.6f, 0.45f, 0.3f), false);
            Add<RandomDisableOneOnInitialized>(breaking, ("RandomChoosenGameObjects", Decor(breaking, "Board")), ("Chances", Thirds));
            var crust = Gameplay.Sprite("Crust", breaking, new Vector3(0, 0.3f, -0.1f), new Vector3(1, 0.4f, 1));
            crust.AddComponent<Rigidbody2D>().gravityScale = 0;
            crust.AddComponent<RigidMotor>();
            Set(breaking.GetComponent<EffectCaster>(), "Targets", new List<GameObject> { crust });

            var crumble = Trigger<OnPlayerCharacterEnterPlatformTrigger>(breaking, "Crumble");
            Add<ActivatedCountLessThan>(crumble, ("Count", 1));
            Add<CasterHasTarget>(crumble);
            var shake = Add<RandomShake>(crumble, ("ApplyTargetType", Target.CasterFirstTarget));
            Effects(crumble,
                (0, Fresh<WaitForSecond>(crumble, ("WaitTime", 0.3f))),
                (1, Add<RepeatEffect>(crumble, ("Effect", shake), ("RepeatTime", 5), ("RepeatCooldown", 0.05f))));
            Break(crumble, 2);
            Break(Trigger<OnFallingObjectEnterPlatformTrigger>(breaking, "Smash"), 0);
            return breaking;
        }

        static GameObject Bouncy()
        {
            var pad = Solid("BouncyPlatform", 'J', new Color(1f, 0.5f, 0.7f), false);
            Add<RandomShiftPositionOnInitialized>(pad, ("XScreenPercentageMin", -0.45f), ("XScreenPercentageMax", 0.45f));
            var bounce = Trigger<OnPlayerCharacterEnterPlatformTrigger>(pad, "Bounce");
            // Its Initialize does not look its trigger up, so the designer names it.
            Add<EffectNotActivated>(bounce, ("EffectTrigger", bounce.GetComponent<EffectTrigger>()));
            Add<CasterWithinScreenVisibleLeftBoundry>(bounce);
            Add<CasterWithinScreenVisibleRightBoundry>(bounce);
            Effects(bounce,
                (0, Add<RigidPushUp>(bounce, ("ApplyTargetType", Target.TriggerFirstTarget), ("Speed", Value(bounce, 80f)), ("PushTime", Value(bounce, 0.4f)),
                    ("EasingType", EasingType.Linear), ("EasingCurve", EasingCurve.Out), ("Reverse", true))),
                (1, Fresh<WaitForSecond>(bounce, ("WaitTime", 0.3f))));
            return pad;
        }

        static GameObject Storm()
        {
            var cloud = Gameplay.Sprite("StormCloud", null, Vector3.zero, new Vector3(5.625f * 0.25f, 1.2f, 1));
            cloud.tag = "Platform";
            cloud.GetComponent<SpriteRenderer>().color = new Color(0.4f, 0.4f, 0.5f);
            cloud.AddComponent<BoxCollider2D>().isTrigger = true;
            cloud.AddComponent<Rigidbody2D>().isKinematic = true;
            Kind(cloud, 'T');
            var strike = Trigger<OnPlayerCharacterEnterPlatformTriggerTrigger>(cloud, "Strike");
            Effects(strike,
                (0, Stun<RegisterTargetCasterEvent>(strike, Target.TriggerFirstTarget, Gameplay.Clip("Thunder"))),
                (0, Burst(strike, Particle.ElectricShock)));
            var clear = Trigger<OnPlayerCharacterLeavePlatformTriggerTrigger>(cloud, "Clear");
            Effects(clear, (0, Stun<UnregisterTargetCasterEvent>(clear, Target.TriggerFirstTarget, null)));
            return cloud;
        }

        /* A solid platform as wide and tall as the plain one, with its landing dust in its colour. */
        static GameObject Solid(string name, char letter, Color color, bool coinSpawnable)
        {
            var platform = Gameplay.Sprite(name, null, Vector3.zero, new Vector3(5.625f * 0.25f, 0.3f, 1));
            platform.tag = "Platform";
            platform.GetComponent<SpriteRenderer>().color = color;
            platform.AddComponent<BoxCollider2D>();
            Add<Platform>(platform, ("CoinSpawnable", coinSpawnable),
                ("UseLandingParticle", true), ("LandingParticleEmission", 1f), ("LandingParticleTime", 1f),
                ("ParticleColor", color), ("PlatformLandingSound", Gameplay.Clip("PlatformLanding")));
            return Kind(platform, letter);
        }

        static GameObject Kind(GameObject go, char letter)
        {
            go.AddComponent<WidthScaledSpriteGameView>();
            go.AddComponent<EffectCaster>();
            Add<LevelObjectTextInfo>(go, ("ObjectType", letter), ("ScreenWidthPercentage", 0.25f), ("PoolAmount", 15));
            return go;
        }

        /* Three look-alike pieces on top of a platform, for a random one to show or go. */
        static List<GameObject> Decor(GameObject platform, string name)
        {
            return Enumerable.Range(0, 3)
                .Select(i => Gameplay.Sprite(name + i, platform, new Vector3((i - 1) * 0.3f, 0.6f, -0.1f), new Vector3(0.2f, 0.4f, 1))).ToList();
        }

        static GameObject Trigger<T>(GameObject caster, string name) where T : EffectTrigger
        {
            var go = Go(name, caster);
            var trigger = Add<T>(go);
            if (typeof(T).GetField("PlayerCharacterLabelsFilter") != null)
                Set(trigger, "PlayerCharacterLabelsFilter", new List<Character>());
            return go;
        }

        /* The caster shrinks to nothing and, once shrunk, is disabled. */
        static void Break(GameObject trigger, int order)
        {
            Effects(trigger,
                (order, Add<ScaleTransformToZero>(trigger, ("ApplyTargetType", Target.Caster), ("Time", 0.2f))),
                (order + 1, Fresh<WaitForSecond>(trigger, ("WaitTime", 0.2f))),
                (order + 2, Add<DisableTarget>(trigger, ("ApplyTargetType", Target.Caster))));
        }

        static SpawnParticleEffectAtCenter Burst(GameObject trigger, Particle particle)
        {
            return Add<SpawnParticleEffectAtCenter>(trigger,
                ("ApplyTargetType", Target.TriggerFirstTarget), ("Effect", particle), ("Emission", 1f), ("Time", 1f));
        }

        /* A CharacterStunned registration with its shock clip, or its undoing. */
        static T Stun<T>(GameObject trigger, Target target, AudioClip clip) where T : ApplyToTargetsEffect
        {
            var stun = Fresh<T>(trigger, ("ApplyTargetType", target), ("EventType", CasterEvent.CharacterStunned));
            if (clip != null)
                Set(stun, "ShockClip", clip);
            return stun;
        }

        /* A component of its own even if the object holds one of the kind already. */
        static T Fresh<T>(GameObject go, params (string Name, object Value)[] fields) where T : Component
        {
            var component = go.AddComponent<T>();
            foreach (var field in fields)
                Set(component, field.Name, field.Value);
            return component;
        }
    }
}
