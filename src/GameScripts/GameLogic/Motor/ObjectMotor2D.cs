/*
 * Abstract base for components that move an object in 2D.
 */
namespace Assets.Scripts.GameScripts.GameLogic.Motor
{
    public abstract class ObjectMotor2D : GameLogic
    {
    }
}
