/*
 * Shared enums for levels, player characters and gift price kinds, plus the folder prefix for
 * character sound effects.
 */
namespace Assets.Scripts.Constants
{
    public class GameConstants
    {
        /// <summary>
        /// Ends in a slash, so a file name can be appended directly.
        /// </summary>
        public const string CharacterSoundEffectPath = "Sounds/CharacterSoundEffects/";

        /// <summary>
        /// Every value is explicit, so member order does not matter; LevelTestingMenu sits last but
        /// still equals 10.
        /// </summary>
        public enum Level
        {
            ApplicationStart = -1,

            MainMenu = 1,
            StudioLogoIntroduction = 2,
            NonFreeGiftLottery = 3,
            TutorialLevel = 4,
            FreeGiftLottery = 5,
            OpenFixedGift = 6,
            AdsCoinReward = 7,

            DefaultLevel = 11,
            LEDLevel = 12,
            FarmLevel = 13,

            Loading = 98,
            Random = 99,
            LevelTestingMenu = 10,
        }

        public enum PlayerCharacter
        {
            SillyChicken = 1,
            NerdyChicken = 2,
            AngryChicken = 3,
            PixelatedChicken = 5,

            BabyChicken = 6,
            RainbowChicken = 7,
            PartyChicken = 8,
            ChickenInASheep = 9,
            OldChicken = 10,

            GoldenChicken = 60,

            Random = 999,
        }

        /// <summary>
        /// No explicit values, so these number 0, 1 and 2 in declaration order.
        /// </summary>
        public enum GiftPriceType
        {
            Character,
            Level,
            Coin,
        }
    }
}
