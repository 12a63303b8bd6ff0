/*
 * The player character prefabs, composed as in the editor: the body (sprite, box collider, physics body, motor,
 * effect caster with its collision and trigger finders, the falling object hit box, the animator with its bridge,
 * the clip stand-in) and under it the effect triggers: gravity pulling it down each physics step, and the steering,
 * one push left and one right for midair and the same for a platform. The movement values are the character's
 * entry in PlayerCharacters.json, which PlayerCharacter reads into the pushes' GameValues.
 * Steering: most characters tap left or right of themselves; BabyChicken taps a screen half (the HUD strip and the
 * other half are block boxes) and holds anywhere in midair to flutter; PixelatedChicken double taps a screen half;
 * OldChicken and ChickenInASheep hold a side, pushing again each cooldown; PartyChicken double taps to hop off a
 * platform; RainbowChicken swipes to dive. Specials: AngryChicken's stun boost, and the camera filters of
 * NerdyChicken, RainbowChicken, OldChicken and PixelatedChicken.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.GameScripts.GameLogic.Effect.CasterTargetFinder;
using Assets.Scripts.GameScripts.GameLogic.Effect.Effect;
using Assets.Scripts.GameScripts.GameLogic.Effect.EffectCaster;
using Assets.Scripts.GameScripts.GameLogic.Effect.EffectTrigger;
using Assets.Scripts.GameScripts.GameLogic.Effect.EffectTrigger.TriggerCondition;
using Assets.Scripts.GameScripts.GameLogic.LevelLogic;
using Assets.Scripts.GameScripts.GameLogic.LevelLogic.Specials;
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
using Box = Assets.Scripts.GameScripts.GameLogic.PlayerInput.TouchInput.InputBlockBox;
using Character = Assets.Scripts.Constants.GameConstants.PlayerCharacter;
using CasterEvent = Assets.Scripts.GameScripts.GameLogic.Effect.EffectCaster.EffectCaster.EffectCasterEventType;

namespace Example
{
    public static class Characters
    {
        static readonly Box Hud = new Box { XMin = 0, XMax = 1, YMin = 0.9f, YMax = 1 };

        public static void Register()
        {
            foreach (Character label in Enum.GetValues(typeof(Character)))
            {
                if (label != Character.Random)
                    EngineLoop.RegisterResource(GameplayLevelManager.CharacterPrefabFolderPath + label, () => Make(label));
            }
        }

        static GameObject Make(Character label)
        {
            GameObject body;
            if (label == Character.BabyChicken)
                body = Steered(label, go => ScreenTap(go, new Box { XMin = 0.5f, XMax = 1, YMin = 0, YMax = 1 }),
                    go => ScreenTap(go, new Box { XMin = 0, XMax = 0.5f, YMin = 0, YMax = 1 }));
            else if (label == Character.PixelatedChicken)
                body = Steered(label, TapTwice<LeftHalfScreenDoubleTap>, TapTwice<RightHalfScreenDoubleTap>);
            else if (label == Character.OldChicken || label == Character.ChickenInASheep)
                body = Steered(label, Hold<HoldPressLeftScreen>, Hold<HoldPressRightScreen>);
            else
                body = Steered(label, go => Detector<LeftHalfScreenTap>(go, 0.1f), go => Detector<RightHalfScreenTap>(go, 0.1f));

            switch (label)
            {
                case Character.AngryChicken:
                    var fire = body.AddComponent<AudioSource>();
                    fire.clip = new AudioClip { name = "AngryChickenFire" };
                    Add<AngryChicken>(body, ("PlayerCharacter", body.GetComponent<PlayerCharacter>()), ("AngryDuration", 5f), ("FireSoundSource", fire));
                    break;
                case Character.NerdyChicken:
                    Add<NerdyChickenEffect>(body);
                    break;
                case Character.RainbowChicken:
                    Add<Rainbow>(body);
                    Push<RigidPushDown>(Trigger(body, "SwipeDive", go => Detector<Swipe>(go, 0.5f), CasterEvent.CharacterOnPlatform), 20f, 0.3f);
                    break;
                case Character.OldChicken:
                    Add<Old>(body);
                    break;
                case Character.PixelatedChicken:
                    Add<PixelatedEffect>(body);
                    break;
                case Character.BabyChicken:
                    Push<RigidPushUp>(Trigger(body, "HoldFlutter", Hold<HoldPress>, CasterEvent.CharacterOnPlatform), 6f, 0.2f);
                    break;
                case Character.PartyChicken:
                    Push<RigidPushUp>(Trigger(body, "DoubleTapHop", TapTwice<DoubleTap>, CasterEvent.CharacterInMidAir), 50f, 0.25f);
                    break;
            }
            return body;
        }

        /* A character's prefab root, steered by the given left and right detectors. */
        static GameObject Steered(Character label, Func<GameObject, TouchInput> left, Func<GameObject, TouchInput> right)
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
                typeof(TriggerEnterFinder), typeof(TriggerStayFinder), typeof(TriggerExitFinder) })
            {
                var component = body.AddComponent(finder);
                Set(component, "TargetTags", new List<string> { "Platform", "FallingObject" });
                Set(component, "FinderCollectionMethod", EffectCasterTargetFinder.FinderCollectionType.ChangeFirstTarget);
            }
            Add<AnimatorBridge>(body);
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
            Effects(gravity, (0, pull));

            var midAirLeft = Push<RigidPushLeft>(Trigger(body, "MidAirPushLeft", left, CasterEvent.CharacterOnPlatform));
            var midAirRight = Push<RigidPushRight>(Trigger(body, "MidAirPushRight", right, CasterEvent.CharacterOnPlatform));
            var platformLeft = Push<RigidPushLeft>(Trigger(body, "PlatformPushLeft", left, CasterEvent.CharacterInMidAir));
            var platformRight = Push<RigidPushRight>(Trigger(body, "PlatformPushRight", right, CasterEvent.CharacterInMidAir));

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

        /* A trigger under the body that its detector sets off while the level runs and the caster has no `blockedBy` event. */
        static GameObject Trigger(GameObject body, string name, Func<GameObject, TouchInput> input, CasterEvent blockedBy)
        {
            var go = Go(name, body);
            var trigger = Add<PlayerInputTrigger>(go);
            Add<GamePlayLevelInProcess>(go);
            Add<CasterEventCountLessThan>(go, ("EventType", blockedBy), ("Count", 1));
            trigger.PlayerInputs = new List<PlayerInput> { input(go) };
            return go;
        }

        static T Detector<T>(GameObject go, float coolDown) where T : TouchInput
        {
            var input = Add<T>(go);
            input.CoolDownTimeDispatcher = Add<TimeDispatcher>(go, ("TimeInterval", coolDown));
            return input;
        }

        static TouchInput ScreenTap(GameObject go, Box otherHalf)
        {
            var tap = Detector<Tap>(go, 0.1f);
            tap.InputBlockBoxes = new List<Box> { Hud, otherHalf };
            return tap;
        }

        static TouchInput TapTwice<T>(GameObject go) where T : DoubleTap
        {
            var doubleTap = Detector<T>(go, 0.2f);
            doubleTap.TapBufferTimeDispatcher = go.AddComponent<TimeDispatcher>();
            doubleTap.TapBufferTimeDispatcher.TimeInterval = 0.3f;
            return doubleTap;
        }

        static TouchInput Hold<T>(GameObject go) where T : HoldPress
        {
            var hold = Detector<T>(go, 0.15f);
            hold.InputBlockBoxes = new List<Box> { Hud };
            return hold;
        }

        /* The trigger's push of the caster, eased down from full speed; a character's own pushes take their values from its json. */
        static (GameValue Speed, GameValue Time) Push<TPush>(GameObject go, float speed = 0, float time = 0) where TPush : ApplyToTargetsEffect
        {
            GameValue speedValue = Value(go, speed), timeValue = Value(go, time);
            var push = Add<TPush>(go, ("ApplyTargetType", ApplyToTargetsEffect.TargetType.Caster), ("Speed", speedValue), ("PushTime", timeValue),
                ("EasingType", EasingType.Linear), ("EasingCurve", EasingCurve.Out), ("Reverse", true));
            Effects(go, (0, push));
            return (speedValue, timeValue);
        }
    }
}
