/*
 * The gift screens (NonFreeGiftLottery, FreeGiftLottery, OpenFixedGift, AdsCoinReward), each a gift box whose reveal clip
 * spawns the prize, and the prize prefabs they reveal.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.GameScripts.GameLogic.LevelLogic;
using Assets.Scripts.GameScripts.GameLogic.UI;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using static Example.Compose;
using Level = Assets.Scripts.Constants.GameConstants.Level;
using PlayerCharacter = Assets.Scripts.Constants.GameConstants.PlayerCharacter;

namespace Example
{
    /// <summary>
    /// Builds the gift screens and the prize prefabs they reveal, handing each to the engine loop
    /// under its scene name or resource path.
    /// </summary>
    public static class Gifts
    {
        public static void Register()
        {
            // The paying lottery gets the shared gift screen plus its own logic, fed with the
            // levels it can award and three tiers of character prizes.
            EngineLoop.RegisterScene("NonFreeGiftLottery", () =>
            {
                var canvas = GiftScreen();
                // Each tier pairs the characters it offers with the ones it lists as
                // prerequisites: the first lists none, the second lists the three the first
                // offers, and the third lists ChickenInASheep and OldChicken from the second.
                Add<GiftLotteryLogic>(canvas,
                    ("RunOutOfGiftText", Go("RunOutOfGiftText", canvas).AddComponent<Text>()),
                    ("Levels", new List<Level> { Level.LEDLevel, Level.FarmLevel }),
                    ("CharacterPriceInfos", new List<GiftLotteryLogic.CharacterPriceInfo>
                    {
                        Prizes(new PlayerCharacter[0], PlayerCharacter.NerdyChicken, PlayerCharacter.AngryChicken, PlayerCharacter.BabyChicken),
                        Prizes(new[] { PlayerCharacter.NerdyChicken, PlayerCharacter.AngryChicken, PlayerCharacter.BabyChicken },
                            PlayerCharacter.PixelatedChicken, PlayerCharacter.RainbowChicken, PlayerCharacter.PartyChicken,
                            PlayerCharacter.ChickenInASheep, PlayerCharacter.OldChicken),
                        Prizes(new[] { PlayerCharacter.ChickenInASheep, PlayerCharacter.OldChicken }, PlayerCharacter.GoldenChicken)
                    }));
            });
            // The other three screens are the same box and canvas with a different logic component
            // added to the returned canvas.
            EngineLoop.RegisterScene("FreeGiftLottery", () => GiftScreen().AddComponent<FreeGiftLotteryLogic>());
            EngineLoop.RegisterScene("OpenFixedGift", () => GiftScreen().AddComponent<OpenFixedGiftLogic>());
            EngineLoop.RegisterScene("AdsCoinReward", () => GiftScreen().AddComponent<AdsCoinsRewards>());

            // Level prizes cover DefaultLevel as well, though the paying lottery's own list names
            // only LEDLevel and FarmLevel.
            foreach (var level in new[] { Level.DefaultLevel, Level.LEDLevel, Level.FarmLevel })
                Prize("Levels/", level.ToString());
            foreach (PlayerCharacter character in Enum.GetValues(typeof(PlayerCharacter)))
            {
                // Every character but Random gets a prize prefab.
                if (character != PlayerCharacter.Random)
                    Prize("Characters/", character.ToString());
            }
            foreach (var coins in new[] { "LittleCoin", "NormalCoin", "LotsOfCoin" })
                Prize("Coins/", coins);
        }

        /* The camera and the canvas with the gift box, the prize's name and the logic that shows the prize. */
        static GameObject GiftScreen()
        {
            // Each screen brings its own camera and a fresh canvas; the caller adds its logic to
            // the canvas this returns.
            MainCamera();
            var canvas = Go("GiftLotteryCanvas");
            canvas.AddComponent<Canvas>();
            var box = Go("GiftBox", canvas);
            box.AddComponent<Image>();
            box.AddComponent<Animator>();
            box.AddComponent<LotteryGiftBoxImage>();
            box.AddComponent<ClipStandIn>();
            Add<LotteryShowPriceLogic>(canvas,
                ("CanvasGameObject", canvas),
                ("PriceText", Go("PriceText", canvas).AddComponent<Text>()));
            return canvas;
        }

        /// <summary>
        /// Copies both arrays into new lists; pass an empty array for a tier with no prerequisites.
        /// </summary>
        static GiftLotteryLogic.CharacterPriceInfo Prizes(PlayerCharacter[] prerequisites, params PlayerCharacter[] characters)
        {
            return new GiftLotteryLogic.CharacterPriceInfo
            {
                PrerequisiteCharacteres = new List<PlayerCharacter>(prerequisites),
                CharacterPrices = new List<PlayerCharacter>(characters)
            };
        }

        static void Prize(string folder, string name)
        {
            // The path joins the fixed prefix, folder and name, so Prize("Coins/", "LittleCoin")
            // registers Prefabs/UI/GiftLottery/Prices/Coins/LittleCoin, whose builder makes an
            // object named LittleCoin holding only an Image.
            EngineLoop.RegisterResource("Prefabs/UI/GiftLottery/Prices/" + folder + name, () =>
            {
                var prize = Go(name);
                prize.AddComponent<Image>();
                return prize;
            });
        }
    }
}
