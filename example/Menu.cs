/*
 * The main menu: the MainMenu scene, whose one root (MainMenuSceneSet) is kept across scenes and shown again through
 * EmptyScene, and the character boxes and level images the menu loads. The canvas is a screen overlay centred on the screen.
 */
using System;
using Assets.Scripts.Constants;
using Assets.Scripts.GameScripts.GameLogic.UI;
using Assets.Scripts.MonoScripts;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using static Example.Compose;

namespace Example
{
    public static class Menu
    {
        public static void Register()
        {
            // MainMenu builds the whole menu, while EmptyScene builds nothing.
            EngineLoop.RegisterScene("MainMenu", MainMenuScene);
            EngineLoop.RegisterScene("EmptyScene", () => { });
            // Every enum value gets a box, Random included, unlike the gift prizes; each lambda
            // captures its own loop value, so the NerdyChicken path builds a NerdyChicken box.
            foreach (GameConstants.PlayerCharacter character in Enum.GetValues(typeof(GameConstants.PlayerCharacter)))
            {
                EngineLoop.RegisterResource("Prefabs/UI/MainMenu/CharacterBoxes/" + character, () => CharacterBox(character));
            }
            // Level images include Random as a fourth choice beside the three levels.
            foreach (var level in new[] { GameConstants.Level.DefaultLevel, GameConstants.Level.LEDLevel, GameConstants.Level.FarmLevel, GameConstants.Level.Random })
            {
                EngineLoop.RegisterResource("Prefabs/UI/MainMenu/LevelSelectionImages/" + level, () => LevelImage(level));
            }
        }

        /// <summary>
        /// A 250 by 250 box named after the character, whose CharacterSelectionBox field names
        /// which one it stands for.
        /// </summary>
        static GameObject CharacterBox(GameConstants.PlayerCharacter character)
        {
            var box = Go(character.ToString());
            Add<RectTransform>(box, ("sizeDelta", new Vector2(250, 250)));
            box.AddComponent<Image>();
            Add<CharacterSelectionBox>(box, ("Character", character));
            Add<Assets.Scripts.GameScripts.GameLogic.Utility.AnimatorBridge>(box);
            return box;
        }

        static GameObject LevelImage(GameConstants.Level level)
        {
            var image = Go(level.ToString());
            Add<RectTransform>(image, ("sizeDelta", new Vector2(800, 500)));
            image.AddComponent<Image>();
            Add<LevelSelectionImage>(image, ("Level", level));
            return image;
        }

        static void MainMenuScene()
        {
            var set = Go("MainMenuSceneSet");
            set.AddComponent<MainMenuSceneSet>();
            // The camera is a child of the root, so it goes wherever the root goes.
            MainCamera(set);

            var canvas = Go("MainMenuCanvas", set);
            canvas.AddComponent<Canvas>();
            // Screen.width and Screen.height are ints, so halving truncates: a 1080 by 1921 screen
            // puts the canvas at (540, 960).
            canvas.transform.position = new Vector3(Screen.width / 2, Screen.height / 2, 0);

            var view = Go("CharacterScrollView", canvas);
            Add<RectTransform>(view, ("sizeDelta", new Vector2(1080, 400)));
            // The character list sits 200 above the canvas centre, and the level images sit 300
            // below it.
            view.transform.localPosition = new Vector3(0, 200, 0);
            var list = Go("CharacterBoxesUIList", view);
            // The scroll view's Content is the list that also receives the horizontal layout in
            // the MainMenu wiring below.
            Add<ScrollViewStandIn>(view, ("Content", list.transform));

            var levelImages = Go("LevelImagesHolder", canvas);
            levelImages.transform.localPosition = new Vector3(0, -300, 0);

            // The settings panel starts inactive, and its label and three buttons are built inside
            // it.
            var settingPanel = Go("SettingPanel", canvas, false);
            Label(settingPanel, "Settings");
            Button(settingPanel, "SoundButton", "Sound");
            Button(settingPanel, "BackButton", "Back");
            Button(settingPanel, "ContactSupportButton", "ContactSupport");

            var giftButton = Button(canvas, "MiddleGiftButton");
            Add<Assets.Scripts.GameScripts.GameLogic.Utility.AnimatorBridge>(giftButton);

            // MainMenu's fields are filled by name; the Button, Text and Label calls in this list
            // create those children on the spot, and GiftCoinNumberText is a child of the gift
            // button.
            Add<MainMenu>(canvas,
                ("MainMenuCanvas", canvas),
                ("PlayButton", Button(canvas, "PlayButton", "Play")),
                ("MiddleGiftButton", giftButton),
                ("GiftCoinNumberText", Text(giftButton, "GiftCoinNumberText")),
                ("SettingPanel", settingPanel),
                ("SettingButton", Button(canvas, "SettingButton", "Settings")),
                ("FreeGiftInText", Label(canvas, "FreeGiftIn")),
                ("FreeGiftTimerText", Text(canvas, "FreeGiftTimerText")),
                ("CharacterBoxesUIList", list),
                ("HorizontalLayoutGroup", Add<HorizontalLayoutStandIn>(list, ("Spacing", 50f))),
                ("LevelSelectLeftButton", Button(canvas, "LevelSelectLeftButton")),
                ("LevelSelectRightButton", Button(canvas, "LevelSelectRightButton")),
                ("LevelImagesHolder", levelImages));
            var menu = canvas.GetComponent<MainMenu>();
            // Nine kinds times two ends make eighteen inactive buttons, each stored in the
            // MainMenu field of the same name, such as WatchAdButtonLeft.
            foreach (string side in new[] { "RateApp", "FreeGift", "WatchAd", "FacebookLike", "TwitterLike", "GooglePlusLike", "FacebookShare", "TwitterShare", "GooglePlusShare" })
            {
                foreach (string end in new[] { "Left", "Right" })
                {
                    // Only FreeGift, WatchAd and FacebookLike get a localized label, so
                    // WatchAdButtonLeft gets a child WatchAdLabel keyed WatchAd; the rest have no
                    // text.
                    bool labelled = side == "FreeGift" || side == "WatchAd" || side == "FacebookLike";
                    Set(menu, side + "Button" + end, Button(canvas, side + "Button" + end, labelled ? side : null, false));
                }
            }
        }

        /// <summary>
        /// An Image plus a Button, optionally labelled, with active passed straight to the new
        /// object.
        /// </summary>
        static GameObject Button(GameObject parent, string name, string label = null, bool active = true)
        {
            var button = Go(name, parent, active);
            button.AddComponent<Image>();
            button.AddComponent<Button>();
            if (label != null)
            {
                Label(button, label);
            }
            return button;
        }

        /// <summary>
        /// A plain Text child with no localization key.
        /// </summary>
        static Text Text(GameObject parent, string name)
        {
            return Go(name, parent).AddComponent<Text>();
        }

        /// <summary>
        /// A Text child named key plus Label whose LocalizationText is keyed by key, so
        /// Label(panel, "Settings") adds SettingsLabel keyed Settings.
        /// </summary>
        static Text Label(GameObject parent, string key)
        {
            var text = Text(parent, key + "Label");
            Add<LocalizationText>(text.gameObject, ("Key", key));
            return text;
        }
    }
}
