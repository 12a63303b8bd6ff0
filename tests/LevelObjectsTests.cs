/*
 * Spawns level objects by their map letter through the level's own factories, lands the chicken on
 * them or fires their events directly, and checks what their effect triggers do over the following
 * frames. Results come from a trigger's activating count and activated flag, the stun events an
 * object's EffectCaster has registered, and how many particle clones of a name are live. Level
 * parks the falling object high up until a test moves it. The last two tests call trigger
 * conditions and target finders one by one.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Constants;
using Assets.Scripts.GameScripts.GameLogic.Effect.CasterTargetFinder;
using Assets.Scripts.GameScripts.GameLogic.Effect.Effect;
using Assets.Scripts.GameScripts.GameLogic.Effect.Effect.EffectActivateCondition;
using Assets.Scripts.GameScripts.GameLogic.Effect.EffectCaster;
using Assets.Scripts.GameScripts.GameLogic.Effect.EffectTrigger;
using Assets.Scripts.GameScripts.GameLogic.Effect.EffectTrigger.TriggerCondition;
using Assets.Scripts.GameScripts.GameLogic.LevelLogic;
using Assets.Scripts.GameScripts.GameLogic.ParticleEffect;
using Assets.Scripts.Managers;
using Assets.Scripts.Utility;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using Stunned = Assets.Scripts.GameScripts.GameLogic.Effect.EffectCaster.EffectCaster.EffectCasterEventType;

namespace Tests
{
    public class LevelObjectsTests
    {
        static GameplayLevelManager Manager => GameplayLevelManager.Instance;

        static GameObject Player => Manager.PlayerCharacterGameObject;

        /* A first-time player's level, in process, with the falling object parked far above. */
        static System.IO.StringWriter Level()
        {
            var trace = Start.Level();
            Object.FindObjectOfType<FallingObject>().transform.position = new Vector3(0, 100, 0);
            return trace;
        }

        /* A level object of the given letter from the level's own factory, high above the rows. */
        static GameObject Spawn(char letter, float x = 0, float y = 8.5f)
        {
            // The map is keyed first by the letter, then by 0.25 as text, and that entry's factory
            // spawns the prefab at the given point.
            return Manager.LevelObjectTextInfoMap[letter][0.25f.ToString()].PrefabFactory.SpawnPrefab(new Vector3(x, y, 0));
        }

        static void DropOn(GameObject platform)
        {
            // 1.5 units above the platform's origin, from where the chicken comes down onto it.
            Player.transform.position = platform.transform.position + new Vector3(0, 1.5f, 0);
        }

        static T Under<T>(GameObject go, string child) where T : Component
        {
            // Includes inactive children, takes the first component whose object has that name,
            // and throws if none does.
            return go.GetComponentsInChildren<T>(true).First(c => c.name == child);
        }

        static int Stuns(GameObject go)
        {
            return go.GetComponent<EffectCaster>().EffectCasterEventCount(Stunned.CharacterStunned);
        }

        static int Playing(string particle)
        {
            // Counts live effects named after the particle plus "(Clone)", the name Unity gives
            // instantiated copies.
            return Object.FindObjectsOfType<ParticleEffect>().Count(p => p.name == particle + "(Clone)");
        }

        [Fact]
        public void IcePlatformMakesTheChickenSlipperyWithAFreezeUntilItLeaves()
        {
            Level();
            var character = Player.GetComponent<PlayerCharacter>();
            var ice = Spawn('S');
            Under<OnPlayerCharacterEnterPlatformTrigger>(ice, "Freeze").PlayerCharacterFilterReversed = true;
            DropOn(ice);
            EngineLoop.Frames(40);

            Assert.Equal(character.LeftPlatformMovementSpeed.InitialValue + 3, character.LeftPlatformMovementSpeed.Value);
            // On the ice, left platform speed rises by 3 and right mid-air time by 0.5, and a
            // single Freeze effect plays at about the chicken's height.
            Assert.Equal(character.RightMidAirMovementTime.InitialValue + 0.5f, character.RightMidAirMovementTime.Value, 3);
            Assert.Equal(1, Playing("Freeze"));
            var freeze = Object.FindObjectsOfType<ParticleEffect>().Single(p => p.name == "Freeze(Clone)");
            Assert.Equal(Player.transform.position.y, freeze.transform.position.y, 0.2f);

            Player.transform.position += new Vector3(0, 5, 0);
            EngineLoop.Frames(2);
            Assert.Equal(character.LeftPlatformMovementSpeed.InitialValue, character.LeftPlatformMovementSpeed.Value);
            // Lifting the chicken 5 units off the ice puts both values back to their initial ones
            // within two frames.
            Assert.Equal(character.RightMidAirMovementTime.InitialValue, character.RightMidAirMovementTime.Value);
        }

        /* The shock's orders run one after another: the stun and the spark, a second's wait, the stun's end. */
        [Fact]
        public void ElectricPlatformStunsWhatStandsOnItInOverlappingShocksUntilItsChargeIsSpent()
        {
            Level();
            var electric = Spawn('Z');
            var shock = Under<EffectTrigger>(electric, "Shock");
            DropOn(electric);
            Start.Until(() => shock.ActivatingCount > 0, 120);
            // The tuple checks activating count, stuns on the chicken and on the platform, and
            // live spark effects together; the first shock gives one of each.
            Assert.Equal((1, 1, 1, 1), (shock.ActivatingCount, Stuns(Player), Stuns(electric), Playing("ElectricShock")));

            EngineLoop.Frames(33);
            // 33 frames later a second shock overlaps the first: two activations and two stuns
            // each, yet still one spark effect.
            Assert.Equal((2, 2, 2, 1), (shock.ActivatingCount, Stuns(Player), Stuns(electric), Playing("ElectricShock")));

            for (int i = 0; i < 300; i++)
            {
                EngineLoop.Frames(1);
                Assert.InRange(shock.ActivatingCount, 0, 2);
                Assert.InRange(Stuns(Player), 0, shock.ActivatingCount);
            }
            // Over 300 more frames at most two shocks run and the chicken is never stunned more
            // times than shocks are running; at the end it is free and the platform has counted
            // six stuns.
            Assert.Equal((0, 6), (Stuns(Player), Stuns(electric)));
            Assert.False(shock.IsActivated);
        }

        /* The crumble's orders run one after another: a wait, the crust's trembling, the shrink, a wait, the disabling. */
        [Fact]
        public void BreakingPlatformTremblesShrinksAndGoesOnceLandedOnAndAtOnceWhenTheFallingObjectReachesIt()
        {
            Level();
            var breaking = Spawn('X');
            var crust = Under<Rigidbody2D>(breaking, "Crust").transform;
            var crumble = Under<EffectTrigger>(breaking, "Crumble");
            Vector3 scale = breaking.transform.localScale, rest = crust.localPosition;
            DropOn(breaking);
            Start.Until(() => crumble.ActivatingCount > 0, 120);

            EngineLoop.Frames(12);
            // Twelve frames after the crumble starts neither scale nor crust has changed, the
            // opening wait; fifteen more and the crust has moved but the scale has not.
            Assert.Equal((scale, rest), (breaking.transform.localScale, crust.localPosition));
            EngineLoop.Frames(15);
            Assert.Equal(scale, breaking.transform.localScale);
            Assert.NotEqual(rest, crust.localPosition);
            for (int i = 0; i < 120 && breaking.activeSelf; i++)
            {
                EngineLoop.Frames(1);
                Assert.True(breaking.transform.localScale.x <= scale.x);
            }
            Assert.False(breaking.activeSelf);
            // Once gone the platform is inactive with every collider off, and 30 frames later the
            // chicken has fallen below it.
            Assert.All(breaking.GetComponents<Collider2D>(), c => Assert.False(c.enabled));
            EngineLoop.Frames(30);
            Assert.True(Player.transform.position.y < breaking.transform.position.y);

            var smashed = Spawn('X', 0, 20);
            // A second platform at height 20 with the falling object just above at 22 must shrink
            // and go although its Crumble trigger never activates.
            Object.FindObjectOfType<FallingObject>().transform.position = new Vector3(0, 22, 0);
            bool shrunk = false;
            for (int i = 0; i < 120 && smashed.activeSelf; i++)
            {
                EngineLoop.Frames(1);
                shrunk |= smashed.transform.localScale.x < scale.x;
            }
            Assert.True(shrunk);
            Assert.False(smashed.activeSelf);
            Assert.Equal(0, Under<EffectTrigger>(smashed, "Crumble").ActivatingCount);
        }

        [Fact]
        public void BouncyPadPushesTheChickenUpAgainAndAgain()
        {
            Level();
            var pad = Spawn('J');
            DropOn(pad);
            float top = 0;
            for (int i = 0; i < 150; i++)
            {
                EngineLoop.Frames(1);
                top = Mathf.Max(top, Player.transform.position.y - pad.transform.position.y);
            }
            // Tracking the peak over all 150 frames catches the bounce whichever frame it tops out
            // on.
            Assert.True(top > 4);
            Assert.True(Player.transform.position.y > pad.transform.position.y);
        }

        [Fact]
        public void StormCloudStunsTheChickenWhileItFallsThrough()
        {
            Level();
            var cloud = Spawn('T');
            Under<OnPlayerCharacterEnterPlatformTriggerTrigger>(cloud, "Strike").PlayerCharacterFilterReversed = true;
            DropOn(cloud);
            // Waits up to 60 frames for the cloud's first stun, then up to 120 frames until the
            // chicken is 2 units below the cloud, by which time the stun must have ended.
            for (int i = 0; i < 60 && Stuns(Player) == 0; i++)
                EngineLoop.Frames(1);
            Assert.Equal(1, Stuns(Player));
            Assert.True(Playing("ElectricShock") > 0);
            for (int i = 0; i < 120 && Player.transform.position.y > cloud.transform.position.y - 2; i++)
                EngineLoop.Frames(1);
            Assert.Equal(0, Stuns(Player));
        }

        [Fact]
        public void CoinPaysOnceWithTheCharactersSoundAndGoesBackToItsPool()
        {
            var trace = Level();
            var coin = Manager.CoinFactory.SpawnPrefab(Player.transform.position);
            EngineLoop.Frames(3);

            // Exactly one matching trace line, so the coin pays once across three frames on top of
            // the chicken.
            Assert.Single(trace.ToString().Split('\n'), l => l.StartsWith("Event: OnPlayerCollectedCoin 1"));
            Assert.Equal("SillyChickenCoinCollected", coin.GetComponentsInChildren<PlayCharacterSoundEffect>(true)[0].Clip.name);
            Assert.False(coin.activeSelf);
            Assert.Contains(coin, Manager.CoinFactory.PrefabPool);
        }

        [Fact]
        public void TriggerConditionsAllowAndRefuseByTheirRules()
        {
            Level();
            var electric = Spawn('Z');
            var shock = Under<EffectTrigger>(electric, "Shock");
            var caster = electric.GetComponent<EffectCaster>();
            var coolDown = shock.GetComponent<CoolDown>();
            var activating = shock.GetComponent<ActivatingCountLessThan>();
            Assert.True(coolDown.CanTrigger() && activating.CanTrigger());
            caster.TriggerGameScriptEvent(GameScriptEvent.EffectTriggerSucceed, shock);
            // One success starts the cool-down, which lets the trigger through again only after 31
            // frames; the activating-count check allows one running activation and refuses at two
            // until a cast finishes.
            Assert.False(coolDown.CanTrigger());
            Assert.True(activating.CanTrigger());
            caster.TriggerGameScriptEvent(GameScriptEvent.EffectTriggerSucceed, shock);
            Assert.False(activating.CanTrigger());
            caster.TriggerGameScriptEvent(GameScriptEvent.EffectCastFinished, shock);
            Assert.True(activating.CanTrigger());
            EngineLoop.Frames(31);
            Assert.True(coolDown.CanTrigger());

            var charge = shock.GetComponent<CasterEventCountLessThan>();
            for (int i = 0; i < 6; i++)
            {
                Assert.True(charge.CanTrigger());
                electric.TriggerGameScriptEvent(GameScriptEvent.RegisterEffectCasterEvent, Stunned.CharacterStunned);
            }
            // Six registered stun events are allowed one by one and the seventh is refused, which
            // spends the charge.
            Assert.False(charge.CanTrigger());

            var spark = shock.GetComponent<TriggerActivatingCountLessThan>();
            shock.ActivatingCount = 1;
            Assert.True(spark.CanActivate() && spark.Effect.CanActivate);
            shock.ActivatingCount = 2;
            // The spark condition and its effect's CanActivate both follow the trigger's
            // activating count: 1 passes, 2 blocks.
            Assert.False(spark.CanActivate() || spark.Effect.CanActivate);

            var breaking = Spawn('X', 2);
            var crumble = Under<EffectTrigger>(breaking, "Crumble");
            var once = crumble.GetComponent<ActivatedCountLessThan>();
            breaking.GetComponent<EffectCaster>().TriggerGameScriptEvent(GameScriptEvent.EffectTriggerSucceed, crumble);
            Assert.False(once.CanTrigger());
            breaking.SetActive(false);
            breaking.SetActive(true);
            // The once-only check refuses after a success and lets through again after the object
            // is switched off and on.
            Assert.True(once.CanTrigger());
            var hasTarget = crumble.GetComponent<CasterHasTarget>();
            Assert.True(hasTarget.CanTrigger());
            breaking.GetComponent<EffectCaster>().Targets.Clear();
            // The has-target check passes while the caster holds targets and refuses once they are
            // cleared.
            Assert.False(hasTarget.CanTrigger());

            var pad = Spawn('J');
            var bounce = Under<EffectTrigger>(pad, "Bounce");
            var left = bounce.GetComponent<CasterWithinScreenVisibleLeftBoundry>();
            var right = bounce.GetComponent<CasterWithinScreenVisibleRightBoundry>();
            // Each row gives a pad offset from the camera's x and whether the left and right
            // screen-edge checks pass: at -2.5 only the left refuses, at +2.5 only the right.
            foreach (var (x, leftOk, rightOk) in new[] { (0f, true, true), (-2.5f, false, true), (2.5f, true, false) })
            {
                pad.transform.position = new Vector3(Camera.main.transform.position.x + x, 0, 0);
                Assert.Equal((leftOk, rightOk), (left.CanTrigger(), right.CanTrigger()));
            }
            var notActivated = bounce.GetComponent<EffectNotActivated>();
            Assert.True(notActivated.CanTrigger());
            bounce.IsActivated = true;
            Assert.False(notActivated.CanTrigger());

            var inProcess = Under<EffectTrigger>(Spawn('S', -2), "Freeze").GetComponent<GamePlayLevelInProcess>();
            Assert.True(inProcess.CanTrigger());
            Manager.LevelInProcess = false;
            Assert.False(inProcess.CanTrigger());
            Manager.LevelInProcess = true;

            var coin = Manager.CoinFactory.SpawnPrefab(new Vector3(2, 50, 0));
            var collected = coin.GetComponentsInChildren<EffectTrigger>()[0];
            var perTarget = collected.GetComponent<OneTimeOnlyPerTargetFirstTarget>();
            // A success with the chicken as first target blocks another with it, while a different
            // first target, the pad, passes.
            collected.Targets = new List<GameObject> { Player };
            coin.TriggerGameScriptEvent(GameScriptEvent.EffectTriggerSucceed, collected);
            Assert.False(perTarget.CanTrigger());
            collected.Targets = new List<GameObject> { pad };
            Assert.True(perTarget.CanTrigger());
        }

        [Fact]
        public void TargetFindersChangeTheFirstTargetAppendOrChangeAllTargets()
        {
            Level();
            var falling = Object.FindObjectOfType<FallingObject>();
            var finder = falling.GetComponent<TriggerEnterFinder>();
            var caster = falling.GetComponent<EffectCaster>();
            GameObject a = Spawn('P', -2, 50), b = Spawn('P', 0, 50), c = Spawn('P', 2, 50);
            var expected = new[]
            {
                (EffectCasterTargetFinder.FinderCollectionType.ChangeFirstTarget, new[] { c, b }),
                (EffectCasterTargetFinder.FinderCollectionType.AppendToTargets, new[] { a, b, c }),
                (EffectCasterTargetFinder.FinderCollectionType.ChangeAllTargets, new[] { c })
            };
            foreach (var (method, targets) in expected)
            {
                // Each round resets the targets to a and b and lets c enter: change-first gives c,
                // b; append gives a, b, c; change-all gives only c.
                caster.Targets = new List<GameObject> { a, b };
                finder.FinderCollectionMethod = method;
                finder.OnPhysicsBodyTriggerEnter2D(c.GetComponent<Collider2D>());
                Assert.Equal(targets, caster.Targets);
            }
        }
    }
}
