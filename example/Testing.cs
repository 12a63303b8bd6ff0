/*
 * The level testing menu (the chosen character and level, arrows to change them, a start button) and the studio logo
 * splash, each a camera and a canvas holding the screen's logic.
 */
using Assets.Scripts.GameScripts.GameLogic.UI;
using Assets.Scripts.GameScripts.GameLogic.Utility;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using static Example.Compose;

namespace Example
{
    public static class Testing
    {
        public static void Register()
        {
            EngineLoop.RegisterScene("LevelTestingMenu", () =>
            {
                var canvas = CameraAndCanvas("LevelTestingCanvas");
                foreach (string button in new[] { "PreviousCharacter", "NextCharacter", "PreviousLevel", "NextLevel", "StartTesting" })
                    Go(button + "Button", canvas).AddComponent<Button>();
                Add<LevelTesting>(canvas,
                    ("CharacterSelectionText", Go("CharacterSelectionText", canvas).AddComponent<Text>()),
                    ("LevelSelectionText", Go("LevelSelectionText", canvas).AddComponent<Text>()));
            });
            EngineLoop.RegisterScene("StudioLogoIntroduction", () =>
            {
                var canvas = CameraAndCanvas("StudioLogoCanvas");
                Go("StudioLogo", canvas).AddComponent<Image>();
                canvas.AddComponent<StudioLogo>();
            });
        }

        static GameObject CameraAndCanvas(string canvasName)
        {
            MainCamera();
            var canvas = Go(canvasName);
            canvas.AddComponent<Canvas>();
            return canvas;
        }
    }
}
