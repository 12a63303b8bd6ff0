/*
 * The player character prefabs, composed as in the editor: the body (sprite, box collider, physics body, motor,
 * effect caster with its collision and trigger finders, the falling object hit box, the clip stand-in) and under
 * it the effect triggers: gravity pulling it down each physics step, and a tap on either side of it pushing it
 * that way, with one push for midair and one for a platform. The movement values are the character's entry in
 * PlayerCharacters.json, which PlayerCharacter reads into the effects' GameValues.
 */
using System.Collections.Generic;
using Assets.Scripts.Constants;
using Assets.Scripts.GameScripts.GameLogic.Effect.CasterTargetFinder;
using Assets.Scripts.GameScripts.GameLogic.Effect.Effect;
using Assets.Scripts.GameScripts.GameLogic.Effect.EffectCaster;
using Assets.Scripts.GameScripts.GameLogic.Effect.EffectTrigger;
using Assets.Scripts.GameScripts.GameLogic.Effect.EffectTrigger.TriggerCondition;
using Assets.Scripts.GameScripts.GameLogic.LevelLogic;
using Assets.Scripts.GameScripts.GameLogic.Motor;
using Assets.Scripts.GameScripts.GameLogic.PhysicsBody;
using Assets.Scripts.GameScripts.GameLogic.PlayerInput;
using Assets.Scripts.GameScripts.GameLogic.Utility;
using Assets.Scripts.Managers;
using Assets.Scripts.Utility;
using Assets.Scripts.Utility.GameValue;
using UnityEngine;
using UnityEngine.StandIn;
using static Example.Compose;

namespace Example
{
    public static class Characters
    {
        public static void Register()
        {
            EngineLoop.RegisterResource("Prefabs/PlayerCharacters/SillyChicken", () => Character(GameConstants.PlayerCharacter.SillyChicken));
        }

        /* A character's prefab root; a character with more parts adds them to it. */
        public static GameObject Character(GameConstants.PlayerCharacter label)
        {
            var body = Go(label.ToString());
            body.tag = "Player";
            body.transform.localScale = new Vector3(0.8f, 0.8f, 1);
            body.AddComponent<SpriteRenderer>();
            body.AddComponent<BoxCollider2D>();
            Add<PlayerCharacterPhysicsBody>(body);
            Add<RigidMotor>(body);
            Add<EffectCaster>(body);
            foreach (var finder in new[] { typeof(CollisionEnterFinder), typeof(CollisionStayFinder), typeof(CollisionExitFinder),
                typeof(TriggerEnterFinder), typeof(TriggerStayFinder) })
            {
                var component = body.AddComponent(finder);
                Set(component, "TargetTags", new List<string> { "Platform", "FallingObject" });
                Set(component, "FinderCollectionMethod", EffectCasterTargetFinder.FinderCollectionType.ChangeFirstTarget);
            }
            Add<ClipStandIn>(body);

            var hitBox = Go("FallingObjectHitBox", body);
            hitBox.transform.localPosition = new Vector3(0, 0.45f, 0);
            hitBox.transform.localScale = new Vector3(0.6f, 0.3f, 1);
            Add<PlayerCharacterFallingObjectEffectHitBox>(hitBox,
                ("Particle", GameplayCharacterParticleSystemManager.CharacterParticleEffect.GenericHit),
                ("Emission", 30f), ("Time", 0.5f), ("Collider2D", hitBox.AddComponent<BoxCollider2D>()));
            var foot = Go("FootBasePosition", body);
            foot.transform.localPosition = new Vector3(0, -0.5f, 0);

            var gravity = Go("Gravity", body);
            GameValue currentGravity = Value(gravity), baseGravity = Value(gravity), maxGravity = Value(gravity), acceleration = Value(gravity);
            Add<UpdateEffectTrigger>(gravity);
            var pull = Add<PlayerCharacterGravityEffect>(gravity, ("CurrentGravity", currentGravity), ("BaseGravity", baseGravity),
                ("MaxGravity", maxGravity), ("Acceleration", acceleration));
            Effects(gravity, pull);

            var midAirLeft = Push<LeftHalfScreenTap, RigidPushLeft>(body, "MidAirPushLeft", EffectCaster.EffectCasterEventType.CharacterOnPlatform);
            var midAirRight = Push<RightHalfScreenTap, RigidPushRight>(body, "MidAirPushRight", EffectCaster.EffectCasterEventType.CharacterOnPlatform);
            var platformLeft = Push<LeftHalfScreenTap, RigidPushLeft>(body, "PlatformPushLeft", EffectCaster.EffectCasterEventType.CharacterInMidAir);
            var platformRight = Push<RightHalfScreenTap, RigidPushRight>(body, "PlatformPushRight", EffectCaster.EffectCasterEventType.CharacterInMidAir);

            Add<PlayerCharacter>(body,
                ("FootBasePosition", foot), ("BodyCenterPosition", body), ("CharacterLabel", label),
                ("LeftMidAirMovementSpeed", midAirLeft.Speed), ("LeftMidAirMovementTime", midAirLeft.Time),
                ("RightMidAirMovementSpeed", midAirRight.Speed), ("RightMidAirMovementTime", midAirRight.Time),
                ("LeftPlatformMovementSpeed", platformLeft.Speed), ("LeftPlatformMovementTime", platformLeft.Time),
                ("RightPlatformMovementSpeed", platformRight.Speed), ("RightPlatformMovementTime", platformRight.Time),
                ("FallingInitialSpeed", baseGravity), ("FallingAcceleration", acceleration), ("FallingMaxSpeed", maxGravity),
                ("JsonTextAsset", Resources.Load("TextAssets/PlayerCharacters")));
            return body;
        }

        /* A tap on one side pushes the character that way while the level runs and the caster has no `blockedBy` event. */
        static (GameValue Speed, GameValue Time) Push<TInput, TPush>(GameObject body, string name, EffectCaster.EffectCasterEventType blockedBy)
            where TInput : TouchInput where TPush : ApplyToTargetsEffect
        {
            var go = Go(name, body);
            var trigger = Add<PlayerInputTrigger>(go);
            Add<GamePlayLevelInProcess>(go);
            Add<CasterEventCountLessThan>(go, ("EventType", blockedBy), ("Count", 1));
            var input = Add<TInput>(go, ("CoolDownTimeDispatcher", Add<TimeDispatcher>(go)));
            trigger.PlayerInputs = new List<PlayerInput> { input };
            GameValue speed = Value(go), time = Value(go);
            var push = Add<TPush>(go, ("ApplyTargetType", ApplyToTargetsEffect.TargetType.Caster), ("Speed", speed), ("PushTime", time),
                ("EasingType", EasingType.Linear), ("EasingCurve", EasingCurve.Out), ("Reverse", true));
            Effects(go, push);
            return (speed, time);
        }

        static GameValue Value(GameObject go)
        {
            return go.AddComponent<GameValue>();
        }

        static void Effects(GameObject trigger, params Effect[] effects)
        {
            Set(trigger.GetComponent<EffectTrigger>(), "_effects", new List<Effect>(effects));
            Set(trigger.GetComponent<EffectTrigger>(), "_effectsOrder", new List<int>(new int[effects.Length]));
        }
    }
}
