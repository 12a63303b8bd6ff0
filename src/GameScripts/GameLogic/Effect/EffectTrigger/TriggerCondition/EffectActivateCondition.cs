using Assets.Scripts.GameScripts.GameLogic.Effect.Effect;

namespace Assets.Scripts.GameScripts.GameLogic.Effect.EffectTrigger.TriggerCondition
{
    /// <summary>
    /// Abstract base for components bound to one Effect that report through CanActivate whether
    /// that effect may activate; subclasses supply the check.
    /// </summary>
    public abstract class EffectActivateCondition : GameLogic
    {
        public Effect.Effect Effect;
        public abstract bool CanActivate();

        protected override void Deinitialize()
        {
        }
    }
}
