// ReSharper disable InconsistentNaming
// ReSharper disable once CheckNamespace

namespace Assets.Scripts.Constants
{
    /// <summary>
    /// Holds a numeric draw-order enum and a set of sorting layer name strings used to stack
    /// sprites and UI from back to front.
    /// </summary>
    public class SortingLayerConstants
    {
        // ReSharper disable IdentifierTypo
        public enum SortingOrder
        {
            /// <summary>
            /// Members without a value count up from the one before, so Background through
            /// ScoreScreenUI are 2 to 13. Inserting a member in that run shifts every later
            /// implicit value, while the screens from TutorialScreenUI on keep their fixed 20, 30,
            /// 40 and 100.
            /// </summary>
            Bottom = 1,
            Background,
            Props,
            Platform,
            Coin,
            PlayerCharacter,
            Particles,
            FallingObject,
            MainMenuUI,
            SocialShareUI,
            GameplayUI,
            PauseScreenUI,
            ScoreScreenUI,
            TutorialScreenUI = 20,
            LoadingScreenUI = 30,
            Top = 40,
            Default = 100,
        }

        /// <summary>
        /// Each string is spelled exactly as its constant name. Unity matches sorting layer names
        /// by exact text, so a renamed layer needs its string changed here too.
        /// </summary>
        public static class SortingLayerNames
        {
            public const string Bottom = "Bottom";
            public const string Background = "Background";
            public const string Props = "Props";
            public const string Platform = "Platform";
            public const string Collectible = "Collectible";
            public const string PlayerCharacter = "PlayerCharacter";
            public const string Particles = "Particles";
            public const string FallingObject = "FallingObject";
            public const string MainMenuUI = "MainMenuUI";
            public const string SocialShareUI = "SocialShareUI";
            public const string GameplayUI = "GameplayUI";
            public const string PauseScreenUI = "PauseScreenUI";
            public const string ScoreScreenUI = "ScoreScreenUI";
            public const string TutorialScreenUI = "TutorialScreenUI";
            public const string LoadingScreenUI = "LoadingScreenUI";
            public const string Top = "Top";
            public const string Default = "Default";
        }
    }
}
