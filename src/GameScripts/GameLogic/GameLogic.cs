/*
 * Abstract base for game-logic components; it adds only a protected constructor to GameScript.
 */
namespace Assets.Scripts.GameScripts.GameLogic
{
    public abstract class GameLogic : GameScript
    {
        protected GameLogic()
        {
        }
    }
}
