/*
 * Takes each playable character through a boot and a load of the default gameplay level, then
 * checks its configured values, steering, special moves, stun, camera filter, touch detectors,
 * pushes, animator flags and platform contact. Most tests start with Play, which boots a returning
 * player on a new data folder, loads the level with the character and waits until
 * GameplayLevelManager reports the level in process; Load stops before that wait. Frames pass
 * through EngineLoop, and Idle keeps the falling object overhead so no test ends early from an
 * unplanned death. Touches either go through EngineLoop's queue for a frame, as a player's would,
 * or straight into detectors through Detect, which runs no frame.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using Assets.Scripts.Constants;
using Assets.Scripts.GameScripts.GameLogic.Effect.EffectTrigger;
using Assets.Scripts.GameScripts.GameLogic.LevelLogic;
using Assets.Scripts.GameScripts.GameLogic.PlayerInput;
using Assets.Scripts.GameScripts.GameLogic.UI;
using Assets.Scripts.Managers;
using Assets.Scripts.Utility;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using Character = Assets.Scripts.Constants.GameConstants.PlayerCharacter;
using EffectCaster = Assets.Scripts.GameScripts.GameLogic.Effect.EffectCaster.EffectCaster;
using CasterEvent = Assets.Scripts.GameScripts.GameLogic.Effect.EffectCaster.EffectCaster.EffectCasterEventType;
using Object = UnityEngine.Object;

namespace Tests
{
    public class CharactersTests
    {
        /// <summary>
        /// Set by Load to the trace of the latest boot; the filter test scans it for the death
        /// event.
        /// </summary>
        StringWriter _trace;

        static GameplayLevelManager Manager => GameplayLevelManager.Instance;

        /// <summary>
        /// False while no GameplayLevelManager exists yet, so Until can poll it straight after a
        /// load is asked for.
        /// </summary>
        static bool InProcess => Manager != null && Manager.LevelInProcess;

        /* A returning player's start on the main menu, then the default level with the character. */
        MainMenu Load(Character character)
        {
            // The MainMenu is found before LoadGameplayLevel is called, so the caller gets the
            // boot's menu; nothing here waits for the level.
            _trace = Start.ReturningPlayer(Start.NewDataFolder());
            var menu = Object.FindObjectOfType<MainMenu>();
            GameManager.Instance.LoadGameplayLevel(GameConstants.Level.DefaultLevel, character, false);
            return menu;
        }

        /* The character once its level is in process. */
        GameObject Play(Character character)
        {
            Load(character);
            Until(() => InProcess);
            return Manager.PlayerCharacterGameObject;
        }

        static void Until(Func<bool> done)
        {
            Assert.True(Start.Until(done, 600));
        }

        /* Frames with the falling object kept above the character, so it cannot end the level. */
        static void Idle(int frames)
        {
            // Runs in chunks of 10 frames and places the falling object 15 units above the
            // character before each chunk: 25 frames run as 10, 10 and 5, and 0 frames runs
            // nothing. It needs a FallingObject and a player character in the scene.
            for (int i = 0; i < frames; i += 10)
            {
                Object.FindObjectOfType<FallingObject>().transform.position = Manager.PlayerCharacterGameObject.transform.position + new Vector3(0, 15, 0);
                EngineLoop.Frames(Math.Min(10, frames - i));
            }
        }

        static float X(GameObject go)
        {
            return go.transform.position.x;
        }

        static void PlaceAt(GameObject character, float x)
        {
            // Only x changes; y and z are kept, so the character is neither lifted nor dropped.
            character.transform.position = new Vector3(x, character.transform.position.y, character.transform.position.z);
        }

        static Touch At(float x, float y = 960, TouchPhase phase = TouchPhase.Began, int finger = 0)
        {
            // The defaults give a Began touch of finger 0 at screen height 960.
            return new Touch { position = new Vector2(x, y), phase = phase, fingerId = finger };
        }

        static void Touch(TouchPhase phase, float x)
        {
            // The touch goes through EngineLoop's queue and one frame runs, so the game's own
            // input handling sees it, unlike Detect.
            EngineLoop.QueueTouch(At(x, 960, phase));
            EngineLoop.Frames(1);
        }

        /* The detector of the character's trigger. */
        static T Input<T>(GameObject character, string trigger) where T : PlayerInput
        {
            // Single throws unless exactly one child trigger has that name and it holds exactly
            // one PlayerInput; the cast throws if that input is not a T.
            return (T)character.GetComponentsInChildren<PlayerInputTrigger>().Single(t => t.name == trigger).PlayerInputs.Single();
        }

        /* Hands the touches to each detector by phase, as TouchInputManager does in a frame, then asks each. */
        static bool[] Detect(TouchInput[] inputs, params Touch[] touches)
        {
            // Every touch reaches every detector before any detector is asked, so touches given
            // together count as one frame's; Stationary and any other phase go to
            // OnStationaryTouchCaptured.
            foreach (var input in inputs)
            {
                foreach (var touch in touches)
                {
                    if (touch.phase == TouchPhase.Began)
                        input.OnBeginTouchCaptured(touch);
                    else if (touch.phase == TouchPhase.Ended)
                        input.OnEndTouchCaptured(touch);
                    else if (touch.phase == TouchPhase.Moved)
                        input.OnMoveTouchCaptured(touch);
                    else
                        input.OnStationaryTouchCaptured(touch);
                }
            }
            // Results keep the order of inputs. No frame runs, so time moves between calls only
            // through Idle or EngineLoop.Frames.
            return inputs.Select(i => i.Detect()).ToArray();
        }

        static bool Detect(TouchInput input, params Touch[] touches)
        {
            return Detect(new[] { input }, touches)[0];
        }

        /* Past every detector's cooldown and double-tap buffer. */
        static void Rest()
        {
            Idle(40);
        }

        /* The character's own way of steering to screen pixel x. */
        static void Steer(Character character, float x)
        {
            // PixelatedChicken steers by a double tap, so it taps twice. OldChicken and
            // ChickenInASheep steer by holding, so each of their taps lasts 22 frames: Began, 20
            // Stationary, then Ended.
            int taps = character == Character.PixelatedChicken ? 2 : 1;
            for (int i = 0; i < taps; i++)
            {
                Touch(TouchPhase.Began, x);
                for (int held = 0; held < 20 && (character == Character.OldChicken || character == Character.ChickenInASheep); held++)
                    Touch(TouchPhase.Stationary, x);
                Touch(TouchPhase.Ended, x);
            }
            Idle(30);
        }

        [Fact]
        public void EachCharacterPlaysWithItsOwnValuesAndSteering()
        {
            var json = JsonDocument.Parse(((TextAsset)Resources.Load("TextAssets/PlayerCharacters")).text).RootElement;
            var characters = Enum.GetValues(typeof(Character)).Cast<Character>().Where(c => c != Character.Random).ToList();
            foreach (var character in characters)
            {
                var body = Play(character);
                var player = body.GetComponent<PlayerCharacter>();
                var entry = json.GetProperty(character.ToString());
                Func<string, float> value = key => entry.GetProperty(key).GetSingle();
                // Each key is listed twice because the left and the right value must both equal
                // the single JSON value; the order matches the property list below.
                Assert.Equal(
                    new[] { "MidAirMovementSpeed", "MidAirMovementSpeed", "MidAirMovementTime", "MidAirMovementTime", "PlatformMovementSpeed", "PlatformMovementSpeed",
                        "PlatformMovementTime", "PlatformMovementTime", "FallingInitialSpeed", "FallingAcceleration", "FallingMaxSpeed" }.Select(value),
                    new[] { player.LeftMidAirMovementSpeed, player.RightMidAirMovementSpeed, player.LeftMidAirMovementTime, player.RightMidAirMovementTime,
                        player.LeftPlatformMovementSpeed, player.RightPlatformMovementSpeed, player.LeftPlatformMovementTime, player.RightPlatformMovementTime,
                        player.FallingInitialSpeed, player.FallingAcceleration, player.FallingMaxSpeed }.Select(v => v.Value));

                // One tap left of the character moves only those who steer by taps; each moves its own way.
                float x = X(body);
                Touch(TouchPhase.Began, 100);
                Touch(TouchPhase.Ended, 100);
                Idle(30);
                // A tapper must move left by more than 0.3 from one tap at x 100, and the three
                // others must not; then every character must steer more than 0.3 to the right.
                bool tapper = !new[] { Character.PixelatedChicken, Character.OldChicken, Character.ChickenInASheep }.Contains(character);
                Assert.True(tapper == X(body) < x - 0.3f, character + ": " + x + " -> " + X(body));
                x = X(body);
                Steer(character, 980);
                Assert.True(X(body) > x + 0.3f, character + ": " + x + " -> " + X(body));
            }
        }

        [Fact]
        public void AFastCharacterSteeredIntoAWallStaysBetweenTheWalls()
        {
            var angry = Play(Character.AngryChicken);
            // Three taps near the right edge, 10 frames apart, then 120 frames to settle; x must
            // end within 2.53 of 0 on either side.
            for (int i = 0; i < 3; i++)
            {
                Touch(TouchPhase.Began, 1075);
                Touch(TouchPhase.Ended, 1075);
                Idle(10);
            }
            Idle(120);
            Assert.InRange(X(angry), -2.53f, 2.53f);
        }

        [Fact]
        public void SwipesDiveDoubleTapsHopAndHoldsFlutter()
        {
            var rainbow = Play(Character.RainbowChicken);
            Idle(6);
            float falling = rainbow.GetComponent<Rigidbody2D>().velocity.y;
            // The touch begins at y 1200 and moves to 900 on the next frame, a 300-pixel drop in
            // one frame; velocity y must then fall more than 4 below the speed read after 6
            // frames.
            EngineLoop.QueueTouch(At(540, 1200));
            EngineLoop.Frames(1);
            EngineLoop.QueueTouch(At(540, 900, TouchPhase.Moved));
            Idle(3);
            Assert.True(rainbow.GetComponent<Rigidbody2D>().velocity.y < falling - 4, falling + " -> " + rainbow.GetComponent<Rigidbody2D>().velocity.y);

            var baby = Play(Character.BabyChicken);
            Idle(6);
            falling = baby.GetComponent<Rigidbody2D>().velocity.y;
            // One Stationary touch must raise BabyChicken's velocity y by more than 1 within 3
            // frames.
            Touch(TouchPhase.Stationary, 540);
            Idle(3);
            Assert.True(baby.GetComponent<Rigidbody2D>().velocity.y > falling + 1, falling + " -> " + baby.GetComponent<Rigidbody2D>().velocity.y);

            var party = Play(Character.PartyChicken);
            var caster = party.GetComponent<EffectCaster>();
            // The hop is tried once the caster has counted a CharacterOnPlatform event and 10 more
            // frames pass; Began, Ended, Began at one point must then give upward velocity over 3.
            Until(() => caster.EffectCasterEventCount(CasterEvent.CharacterOnPlatform) > 0);
            Idle(10);
            Touch(TouchPhase.Began, 540);
            Touch(TouchPhase.Ended, 540);
            Touch(TouchPhase.Began, 540);
            Idle(3);
            Assert.True(party.GetComponent<Rigidbody2D>().velocity.y > 3, "" + party.GetComponent<Rigidbody2D>().velocity.y);
        }

        [Fact]
        public void AStunMakesAngryChickenFastAndFieryForItsDurationThenRestoresIt()
        {
            var body = Play(Character.AngryChicken);
            var angry = body.GetComponent<AngryChicken>();
            var player = body.GetComponent<PlayerCharacter>();
            var speeds = new[] { player.LeftMidAirMovementSpeed, player.RightMidAirMovementSpeed, player.LeftPlatformMovementSpeed, player.RightPlatformMovementSpeed };
            Action<float, float, bool> expect = (speed, weight, fire) =>
            {
                Assert.All(speeds, s => Assert.Equal(speed, s.Value));
                Assert.Equal(weight, body.GetComponent<Animator>().GetLayerWeight(1));
                Assert.Equal(fire, angry.FireSoundSource.isPlaying);
            };
            expect(70f, 0f, false);

            // As the electric platform's RegisterTargetCasterEvent stuns it.
            body.TriggerGameScriptEvent(GameScriptEvent.RegisterEffectCasterEvent, CasterEvent.CharacterStunned);
            expect(120f, 1f, true);
            Idle(240);
            expect(120f, 1f, true);
            // After the second stun the state must still hold 240 frames on and be back to normal
            // 70 frames later, so the effect ends between 240 and 310 frames after the latest
            // stun.
            body.TriggerGameScriptEvent(GameScriptEvent.RegisterEffectCasterEvent, CasterEvent.CharacterStunned);
            Idle(240);
            expect(120f, 1f, true);
            Idle(70);
            expect(70f, 0f, false);
        }

        [Fact]
        public void FilterCharactersPutTheirCameraFilterOnAtTheIntroAndTakeItOffAtDeath()
        {
            var filters = new[]
            {
                (Character.NerdyChicken, typeof(CameraFilterPack_FX_Drunk2)), (Character.RainbowChicken, typeof(CameraFilterPack_Vision_Rainbow)),
                (Character.OldChicken, typeof(CameraFilterPack_TV_Old_Movie)), (Character.PixelatedChicken, typeof(CameraFilterPack_Pixel_Pixelisation))
            };
            foreach (var (character, filter) in filters)
            {
                Func<bool> filtered = () => Camera.main.GetComponents<MonoBehaviour>().Any(filter.IsInstanceOfType);
                Load(character);
                // The character exists before the level is in process, and the filter must not be
                // on yet; once the level is in process, it must be.
                Until(() => Manager != null && Manager.PlayerCharacterGameObject != null);
                Assert.False(filtered());
                Until(() => InProcess);
                Assert.True(filtered(), character.ToString());

                // The falling object is dropped 0.5 above the character, Until waits for the death
                // event in the trace, and one frame later the filter must be gone.
                Object.FindObjectOfType<FallingObject>().transform.position = Manager.PlayerCharacterGameObject.transform.position + new Vector3(0, 0.5f, 0);
                Until(() => _trace.ToString().Contains("Event: OnPlayerCharacterDie"));
                EngineLoop.Frames(1);
                Assert.False(filtered(), character.ToString());
            }
        }

        [Fact]
        public void TapsKeepToTheirBoxesSidesDistanceBufferAndCooldown()
        {
            // BabyChicken taps a screen half: the other half and the HUD strip are block boxes, their edges inside.
            var baby = Play(Character.BabyChicken);
            var sides = new TouchInput[] { Input<Tap>(baby, "MidAirPushLeft"), Input<Tap>(baby, "MidAirPushRight") };
            Assert.Equal(new[] { true, false }, Detect(sides, At(100)));
            Rest();
            // Rest clears the cooldown from the tap at 100; y 1800 lies in the HUD strip, so
            // neither side fires.
            Assert.Equal(new[] { false, false }, Detect(sides, At(100, 1800)));
            // Edges are inside the block boxes: 540 lies in the left tap's box and in the right
            // tap's, so neither fires. At 539 and 541 each side fires alone, and no Rest is needed
            // because neither side fired at 540.
            Assert.Equal(new[] { false, false }, Detect(sides, At(540)));
            Assert.Equal(new[] { true, false }, Detect(sides, At(539)));
            Assert.Equal(new[] { false, true }, Detect(sides, At(541)));
            // Both sides fired just before, at 539 and 541, so cooldown stops two far taps; after
            // Rest, the same pair fires both.
            Assert.Equal(new[] { false, false }, Detect(sides, At(100), At(980)));
            Rest();
            Assert.Equal(new[] { true, true }, Detect(sides, At(100), At(980)));

            // Side taps go by the character's place, side double taps by the screen's halves.
            var silly = Play(Character.SillyChicken);
            PlaceAt(silly, 1);
            sides = new TouchInput[] { Input<LeftHalfScreenTap>(silly, "MidAirPushLeft"), Input<RightHalfScreenTap>(silly, "MidAirPushRight") };
            // With the character at world x 1, pixel 700 counts as left of it and 760 as right, so
            // its screen x lies between them, though both pixels are in the screen's right half.
            Assert.Equal(new[] { true, false }, Detect(sides, At(700)));
            Rest();
            Assert.Equal(new[] { false, true }, Detect(sides, At(760)));
            var pixelated = Play(Character.PixelatedChicken);
            PlaceAt(pixelated, 1);
            sides = new TouchInput[] { Input<LeftHalfScreenDoubleTap>(pixelated, "MidAirPushLeft"), Input<RightHalfScreenDoubleTap>(pixelated, "MidAirPushRight") };
            // The first tap at 700 only starts a double tap; the second fires the right side by
            // screen half, though 700 is left of the character. Two taps in one call make a double
            // tap.
            Assert.Equal(new[] { false, false }, Detect(sides, At(700)));
            Assert.Equal(new[] { false, true }, Detect(sides, At(700)));
            Rest();
            Assert.Equal(new[] { true, false }, Detect(sides, At(300), At(300)));

            // A double tap is a second tap within 3 pixels, inside the buffer.
            var hop = Input<DoubleTap>(Play(Character.PartyChicken), "DoubleTapHop");
            Assert.False(Detect(hop, At(300, 900)));
            // The second tap is 2 pixels off on each axis, about 2.83 pixels away, so it counts; 3
            // and 1 off is about 3.16 and does not. After Rest a tap only starts a double tap, and
            // a tap 20 frames later is outside the buffer.
            Assert.True(Detect(hop, At(302, 902)));
            Rest();
            Assert.False(Detect(hop, At(300, 900), At(303, 901)));
            Rest();
            Assert.False(Detect(hop, At(300, 900)));
            Idle(20);
            Assert.False(Detect(hop, At(300, 900)));
        }

        [Fact]
        public void HoldsAreTrackedPerFingerOutsideTheBoxesOnTheCharactersOrTheScreensSide()
        {
            var flutter = Input<HoldPress>(Play(Character.BabyChicken), "HoldFlutter");
            // Finger 1 is held for 30 frames, which HeldTime reports as 0.5 s, or 1/60 s a frame.
            Detect(flutter, At(300, 900, TouchPhase.Began, 1));
            Idle(30);
            Assert.Equal(0.5f, flutter.HeldTime, 3);
            // Finger 2 begins in the play area and finger 3 in the HUD strip. After 12 frames
            // HeldTime reads 0.2; it reads finger 1's 0.7 once finger 2 ends, and 0 once finger 1
            // ends too.
            Detect(flutter, At(700, 900, TouchPhase.Began, 2), At(300, 1850, TouchPhase.Began, 3));
            Idle(12);
            Assert.Equal(0.2f, flutter.HeldTime, 3);
            Detect(flutter, At(700, 900, TouchPhase.Ended, 2));
            Assert.Equal(0.7f, flutter.HeldTime, 3);
            Detect(flutter, At(300, 900, TouchPhase.Ended, 1));
            Assert.Equal(0f, flutter.HeldTime);
            Assert.False(Detect(flutter, At(300, 1850, TouchPhase.Stationary)));
            Assert.True(Detect(flutter, At(300, 900, TouchPhase.Stationary)));

            // A still finger counts by the character's side, a moving one by the screen's half.
            var old = Play(Character.OldChicken);
            PlaceAt(old, 1);
            var sides = new TouchInput[] { Input<HoldPressLeftScreen>(old, "MidAirPushLeft"), Input<HoldPressRightScreen>(old, "MidAirPushRight") };
            Assert.Equal(new[] { true, false }, Detect(sides, At(700, 960, TouchPhase.Stationary)));
            Rest();
            Assert.Equal(new[] { false, true }, Detect(sides, At(700, 960, TouchPhase.Moved)));
        }

        [Fact]
        public void ASwipeIsFastEnoughAndAnEndedOneShortEnough()
        {
            var swipe = Input<Swipe>(Play(Character.RainbowChicken), "SwipeDive");
            Detect(swipe, At(540, 900));
            EngineLoop.Frames(1);
            // 5 pixels in one frame is too slow for a swipe; 30 more on the next frame is fast
            // enough, giving the unit vector to the right. Ending in place gives no second swipe.
            Assert.False(Detect(swipe, At(545, 900, TouchPhase.Moved)));
            EngineLoop.Frames(1);
            Assert.True(Detect(swipe, At(575, 900, TouchPhase.Moved)));
            Assert.Equal(new Vector2(1, 0), swipe.LastSwipeDirection);
            Assert.False(Detect(swipe, At(575, 900, TouchPhase.Ended)));

            Rest();
            Detect(swipe, At(540, 900, TouchPhase.Began, 1));
            Idle(12);
            // An ended touch 200 pixels down after 12 frames is a swipe straight down; one 600
            // pixels down after 36 frames is not.
            Assert.True(Detect(swipe, At(540, 700, TouchPhase.Ended, 1)));
            Assert.Equal(new Vector2(0, -1), swipe.LastSwipeDirection);
            Rest();
            Detect(swipe, At(540, 900, TouchPhase.Began, 2));
            Idle(36);
            Assert.False(Detect(swipe, At(540, 300, TouchPhase.Ended, 2)));
        }

        /* The x the character covers in each half of a push of 0.4 s to the side, paused for the given frames at its middle. */
        static (float First, float Second) Push(GameObject character, float side, bool reverse, int pause = 0)
        {
            float start = X(character);
            character.TriggerGameScriptEvent(GameScriptEvent.PushToDirection, new Vector2(side, 0), 10f, 0.4f, EasingType.Linear, EasingCurve.Out, reverse);
            // 12 frames is 0.2 s, half the push. When a pause is asked for, the next 2 frames run
            // paused, so the push has stopped before middle is read; without one, middle is read
            // 14 frames in.
            Idle(12);
            GameManager.GameIsPaused = pause > 0;
            EngineLoop.Frames(2);
            float middle = X(character);
            EngineLoop.Frames(pause);
            // While paused, x must not move to 3 decimals; with no pause, Frames(0) runs nothing.
            Assert.Equal(middle, X(character), 3);
            GameManager.GameIsPaused = false;
            // The flag is cleared before Idle, and 30 more frames carry the push past its 0.4 s
            // end; distances are absolute, so the side's sign drops out.
            Idle(30);
            return (Math.Abs(middle - start), Math.Abs(X(character) - middle));
        }

        [Fact]
        public void RigidMotorEasesItsPushAndHoldsItThroughAPause()
        {
            var silly = Play(Character.SillyChicken);
            var rising = Push(silly, 1, false);
            // Without reverse, the second half covers more than 1.5 times the first; with reverse,
            // the first half does.
            Assert.True(rising.Second > 1.5f * rising.First, rising.ToString());
            var falling = Push(silly, -1, true);
            Assert.True(falling.First > 1.5f * falling.Second, falling.ToString());
            var paused = Push(silly, 1, false, 60);
            // A 60-frame pause at the middle may change the total distance by no more than 0.05.
            Assert.Equal(rising.First + rising.Second, paused.First + paused.Second, 0.05f);

            silly.TriggerGameScriptEvent(GameScriptEvent.PushToDirection, new Vector2(1, 0), 10f, 0.4f, EasingType.Linear, EasingCurve.Out, false);
            Idle(6);
            // The death event is sent through Example.Commands 6 frames into a new push; x must
            // then stay within 0.05 over 30 frames.
            new Example.Commands().Run("event OnPlayerCharacterDie");
            float dead = X(silly);
            EngineLoop.Frames(30);
            Assert.Equal(dead, X(silly), 0.05f);
        }

        [Fact]
        public void TheAnimatorBridgeSetsTheMenusChoiceAndTheCharactersStates()
        {
            var menu = Load(Character.SillyChicken);
            var selected = menu.CharacterBoxes.Where(b => b.GetComponent<Animator>().GetBool("Selected")).ToList();
            // Exactly one box has Selected set, and it belongs to
            // MainMenu.CurrentSelectedCharacter.
            Assert.Equal(new[] { MainMenu.CurrentSelectedCharacter }, selected.Select(b => b.GetComponent<CharacterSelectionBox>().Character));

            Until(() => InProcess);
            var silly = Manager.PlayerCharacterGameObject;
            var animator = silly.GetComponent<Animator>();
            Assert.True(animator.GetBool("Midair"));
            var caster = silly.GetComponent<EffectCaster>();
            Until(() => caster.EffectCasterEventCount(CasterEvent.CharacterOnPlatform) > 0);
            // Midair is set while the level is in process and cleared after the first
            // CharacterOnPlatform event.
            Assert.False(animator.GetBool("Midair"));
        }

        [Fact]
        public void SteppingOntoATouchingPlatformKeepsTheCharacterOnAPlatform()
        {
            var silly = Play(Character.SillyChicken);
            var caster = silly.GetComponent<EffectCaster>();
            Func<(int, int, bool)> state = () => (caster.EffectCasterEventCount(CasterEvent.CharacterOnPlatform),
                caster.EffectCasterEventCount(CasterEvent.CharacterInMidAir), silly.GetComponent<Animator>().GetBool("Midair"));
            Until(() => state().Item1 > 0);
            Func<GameObject, float> distance = p => ((Vector2)(p.transform.position - silly.transform.position)).magnitude;
            // Platforms are sorted by distance in x and y only, since the Vector2 cast drops z;
            // the nearest is taken as the one the character landed on.
            var platforms = Object.FindObjectsOfType<Platform>().Select(p => p.gameObject).OrderBy(distance).ToList();
            GameObject under = platforms[0], next = platforms[1];
            float width = under.transform.lossyScale.x;
            // With lossyScale.x taken as the width, next's center sits one width right of under's,
            // so their edges meet at under's x plus width/2, where the character is placed first.
            next.transform.position = under.transform.position + new Vector3(width, 0, 0);

            PlaceAt(silly, under.transform.position.x + width / 2);
            Idle(5);
            // Across both moves, the counts must stay at one landing and no midair event, and
            // Midair must stay false.
            Assert.Equal((1, 0, false), state());
            PlaceAt(silly, next.transform.position.x);
            Idle(5);
            Assert.Equal((1, 0, false), state());
        }
    }
}
