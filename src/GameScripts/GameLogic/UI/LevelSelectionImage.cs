using Assets.Scripts.Constants;

namespace Assets.Scripts.GameScripts.GameLogic.UI
{
    /// <summary>
    /// The LevelSelectionImage class. Child of GameLogic class.
    /// </summary>
    public class LevelSelectionImage : GameLogic
    {
        /// <summary>
        /// The level.
        /// </summary>
        public GameConstants.Level Level;

        /// <summary>
        /// The Initialize method.
        /// </summary>
        protected override void Initialize()
        {
        }

        /// <summary>
        /// The Deinitialize method.
        /// </summary>
        protected override void Deinitialize()
        {
        }
    }
}
