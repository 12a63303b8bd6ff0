/*
 * Moves an object through its Rigidbody2D by forces. RigidMove adds one push scaled by speed, and
 * OneTimePush spreads pushes over a set time, shaping each step's speed with an easing curve. The
 * eased loop runs once per physics step and waits without advancing while the game is paused.
 * Every FixedUpdate scales the velocity down, so the body keeps moving only while forces keep
 * arriving, and the player's death zeroes its velocity and stops its pushes.
 */
using System.Collections;
using Assets.Scripts.Attributes;
using Assets.Scripts.Constants;
using Assets.Scripts.Constants.LayerConstants;
using Assets.Scripts.Managers;
using Assets.Scripts.Utility;
using UnityEngine;

// ReSharper disable once CheckNamespace

namespace Assets.Scripts.GameScripts.GameLogic.Motor
{
    [RequireComponent(typeof (Rigidbody2D))]
    [AddComponentMenu("GameLogic/ObjectMotor2D/RigidMotor")]
    public class RigidMotor : ObjectMotor2D
    {
        /// <summary>
        /// FixedUpdate multiplies this by the fixed step: at a 0.02 s step, the velocity is scaled
        /// by 0.019 on each physics step.
        /// </summary>
        private const float DecelerationRate = 0.95f;

        protected Rigidbody2D Rigidbody;

        protected override void FirstTimeInitialize()
        {
            base.FirstTimeInitialize();
            Rigidbody = GetComponent<Rigidbody2D>();
            // The body must be dynamic for AddForce to move it, and rotation is frozen so pushes
            // never spin it.
            Rigidbody.isKinematic = false;
            Rigidbody.constraints = RigidbodyConstraints2D.FreezeRotation;
        }

        [GameEvent(GameEvent.OnPlayerCharacterDie)]
        public void OnPlayerCharacterDie()
        {
            Rigidbody.velocity = Vector2.zero;
            StopAllCoroutines();
        }

        [GameScriptEvent(GameScriptEvent.PushToDirection)]
        public void OneTimePush(Vector2 direction, float speed, float time, EasingType easingType,
            EasingCurve easingCurve, bool reverse)
        {
            // Unity normalizes a zero vector to zero, so a zero direction makes the whole push
            // apply no force.
            direction = direction.normalized;
            StartCoroutine(OneTimePushCooroutine(direction, speed, time, easingType, easingCurve, reverse));
        }

        private IEnumerator OneTimePushCooroutine(Vector2 direction, float speed, float time, EasingType easingType,
            EasingCurve easingCurve, bool reverse)
        {
            var timer = 0f;
            // A time of zero or less skips the loop entirely. With time 0.5 and a 0.02 s step, the
            // progress timer/time runs 0, 0.04, ... 0.96 over 25 steps and never reaches 1.
            while (timer < time)
            {
                // An easing curve outside the three cases leaves the speed at 0, yet the step
                // still counts and RigidMove still runs.
                var currentSpeed = 0f;
                if (!GameManager.GameIsPaused)
                {
                    // Reverse uses one minus the eased value, so a push that would ramp up instead
                    // ramps down from full speed.
                    if (reverse)
                    {
                        switch (easingCurve)
                        {
                            case EasingCurve.In:
                                currentSpeed = speed * (1 - Easing.EaseIn(timer/time, easingType));
                                break;
                            case EasingCurve.Out:
                                currentSpeed = speed*(1 - Easing.EaseOut(timer/time, easingType));
                                break;
                            case EasingCurve.InOut:
                                currentSpeed = speed*(1 - Easing.EaseInOut(timer/time, easingType));
                                break;
                        }
                    }
                    else
                    {
                        switch (easingCurve)
                        {
                            case EasingCurve.In:
                                currentSpeed = speed*Easing.EaseIn(timer/time, easingType);
                                break;
                            case EasingCurve.Out:
                                currentSpeed = speed*Easing.EaseOut(timer/time, easingType);
                                break;
                            case EasingCurve.InOut:
                                currentSpeed = speed*Easing.EaseInOut(timer/time, easingType);
                                break;
                        }
                        
                    }

                    // The timer advances by the fixed step because one push happens per physics
                    // step, matched by the WaitForFixedUpdate below.
                    timer += Time.fixedDeltaTime;
                    RigidMove(direction, currentSpeed);
                    yield return new WaitForFixedUpdate();
                }
                else
                {
                    // Paused frames add no force and leave the timer unchanged, so the push
                    // resumes where it stopped.
                    yield return new WaitForSeconds(Time.deltaTime);
                }
            }
        }

        [GameScriptEvent(GameScriptEvent.RigidMoveToDirection)]
        public void RigidMove(Vector2 direction, float speed)
        {
            direction = direction.normalized;
            // Speed is scaled by 1000 and by the fixed step: for speed 5 at a 0.02 s step, the
            // force magnitude is 100.
            Rigidbody.AddForce(direction*speed*ScaleConstant.SpeedScale*Time.fixedDeltaTime);
            // This event is raised on every call, including each eased step of OneTimePush.
            TriggerGameScriptEvent(GameScriptEvent.OnObjectMove);
        }

        public void RigidMove(GameObject target, float speed)
        {
            RigidMove(UtilityFunctions.GetDirection(gameObject, target), speed);
        }

        protected virtual void FixedUpdate()
        {
            Rigidbody.velocity *= DecelerationRate*Time.fixedDeltaTime;
        }
    }
}
