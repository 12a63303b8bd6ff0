/*
 * Unity layer indices of the game's physics bodies, the first four user layers after Unity's
 * built-in ones.
 */
namespace Assets.Scripts.Constants.LayerConstants
{
    public static class LayerMask
    {
        public const int PlayerCharacter = 8;
        public const int Platform = 9;
        public const int FallingObject = 10;
        public const int Collectable = 11;
    }
}
