/*
 * Groups project-relative sprite folder paths for characters, levels, particles and UI, alongside
 * three static methods whose bodies perform no work.
 */
namespace Assets.Scripts.GameScripts.GameLogic.Utility
{
	public static class EditorWindowUtility
	{
	    /// <summary>
	    /// Backslashes are escaped, so the path separators are single backslashes.
	    /// </summary>
	    private const string CharacterSpritePath = "Assets\\Art\\Sprites\\Characters";
	    private const string LevelSpritePath = "Assets\\Art\\Sprites\\Levels";
	    private const string ParticleSpritePath = "Assets\\Art\\Sprites\\Particles";
	    private const string UiSpritePath = "Assets\\Art\\Sprites\\UI";

	    public static void ApplyChangesToPrefabs()
		{
		}

		public static void ClearPlayerPref()
		{
		}

		public static void CheckGetTimeUrl()
		{
		}
	}
}
