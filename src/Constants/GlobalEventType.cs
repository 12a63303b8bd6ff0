/*
 * Kinds of game-wide events GlobalEventManager keeps a count for. No event is counted yet, so the
 * enum has no members.
 */
namespace Assets.Scripts.Constants
{
    public enum GlobalEventType
    {
    }
}
