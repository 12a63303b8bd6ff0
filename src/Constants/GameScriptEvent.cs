/*
 * Names the events a GameScript sends to the scripts of one GameObject and its descendants, grouped
 * by the systems that send them.
 */
namespace Assets.Scripts.Constants
{
    /// <summary>
    /// The game's scripts pick the handlers for these events by attribute, and send an event's
    /// arguments by position. Handlers are public instance methods tagged
    /// [GameScriptEvent(member)]. A handler receives the first N arguments, where N is its
    /// parameter count. It is skipped when fewer arguments are sent or their types do not fit.
    /// Members take implicit values from 0 in declaration order. Inserting or reordering members
    /// therefore shifts the numbers of later members, which changes any enum value Unity has
    /// serialized as an integer.
    /// </summary>
    public enum GameScriptEvent
    {
        #region Physics Body
        /// <summary>
        /// TriggerExitFinder's handler for OnPhysicsBodyOnTriggerExit2D takes the departing
        /// Collider2D as its only argument.
        /// </summary>
        OnPhysicsBodyCollisionEnter2D,
        OnPhysicsBodyOnCollisionStay2D,
        OnPhysicsBodyOnCollisionExit2D,
        OnPhysicsBodyOnTriggerEnter2D,
        OnPhysicsBodyOnTriggerStay2D,
        OnPhysicsBodyOnTriggerExit2D,
        OnObjectDisabled,
        #endregion Physics Body

        #region Target Finder
        OnTargetFoundCollisionEnter,
        OnTargetFoundCollisionStay,
        OnTargetFoundCollisionExit,
        OnTargetFoundTriggerEnter,
        OnTargetFoundTriggerStay,
        /// <summary>
        /// TriggerExitFinder sends this with one argument, the departing collider. That happens
        /// only after the collider's game object passes its tag and layer filter.
        /// </summary>
        OnTargetFoundTriggerLeave,
        #endregion Target Finder

        #region Effect
        EffectTriggerSucceed,
        EffectTriggerFailed,
        EffectCastFinished,
        UpdateEffectCooldownPercentage,
        RegisterEffectCasterEvent,
        UnregisterEffectCasterEvent,
        OnRegisterEffectCasterEvent,
        OnUnRegisterEffectCasterEvent,
        #endregion Effect

        #region Motor
        PushToDirection,
        RigidMoveToDirection,
        OnObjectMove,
        #endregion Motor

        #region Player Character
        OnPlayerCharacterEnterPlatform,
        OnPlayerCharacterStayOnPlatform,
        OnPlayerCharacterLeavePlatform,
        OnPlayerCharacterMoveOnPlatform,
        OnPlayerCharacterEnterPlatformTrigger,
        OnPlayerCharacterStayOnPlatformTrigger,
        OnPlayerCharacterLeavePlatformTrigger,
        OnPlayerCharacterEnterFallingObjectCollision,
        OnPlayerCharacterEnterFallingObjectTrigger,
        OnPlayerCharacterGetCollectible,
        OnFallingObjectEnterPlatform,
        ChangeCharacterSlipperiness,
        ReturnCharacterToOriginalSlipperiness,
        ChangeRigidPushLeftForceAndTime,
        ChangeRigidPushLeftForceAndTimeToOriginal,
        ChangeRigidPushRightForceAndTime,
        ChangeRigidPushRightForceAndTimeToOriginal,
        #endregion Player Character

        #region Particle Effect
        SpawnParticleEffectAtCharacterCenter,
        SpawnParticleEffectAtCharacterFoot,
        SpawnParticleEffectAtCharacterFootWithColor,
        SpawnParticleEffectAtPoint,
        #endregion Particle Effect

        #region Animator
        /// <summary>
        /// AnimatorBridge handles these three events. It expects a string parameter name and a bool
        /// for the bool event, a string name and a float for the float event, and an int layer
        /// index and a float weight for the layer event.
        /// </summary>
        SetAnimatorBoolState,
        SetAnimatorFloatState,
        SetAnimatorLayerWeight,
        #endregion Animator

        #region Menu
        OnCharacterSelectionBoxChoosen,
        OnCharacterSelectionBoxUnchoosen,
        #endregion Menu
    }
}
