/*
 * Character sound effects. A member's name is the suffix of its clip under
 * Sounds/CharacterSoundEffects/, after the character's name; members come with their clips.
 */
namespace Assets.Scripts.Constants
{
    public enum CharacterSoundEffect
    {
        CoinCollected,
    }
}
