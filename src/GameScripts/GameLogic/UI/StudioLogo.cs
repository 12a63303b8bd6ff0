/*
 * Splash screen: one second after initialization it loads the main menu level, with nothing else
 * shown or handled.
 */
using System.Collections;
using UnityEngine;
using Assets.Scripts.Constants;
using Assets.Scripts.Managers;

namespace Assets.Scripts.GameScripts.GameLogic.UI
{
	public class StudioLogo : GameLogic
	{
		// ------------ Base Method Region ------------

		protected override void Initialize()
		{
			GameManager.Instance.SceneFinishedInitialization = true;
			StartCoroutine(GoToMainMenu());
		}

		private IEnumerator GoToMainMenu()
		{
			yield return new WaitForSeconds(1f);
			GameManager.Instance.LoadLevel(GameConstants.Level.MainMenu, true);
		}

		protected override void Deinitialize()
		{
		}
	}
}
