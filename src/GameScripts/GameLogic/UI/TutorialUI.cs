/*
 * Tutorial start overlay: it draws above the score screen's canvas. The first StartGame call
 * starts the tutorial level and hides the overlay, and repeated taps are ignored.
 */
using UnityEngine;
using Assets.Scripts.Constants;
using Assets.Scripts.Managers;

namespace Assets.Scripts.GameScripts.GameLogic.UI
{
	public class TutorialUI : GameLogic
	{
		private bool _gameStarted;

		// ------------ Base Method Region ------------

		protected override void Initialize()
		{
			GetComponent<Canvas>().sortingOrder = (int)SortingLayerConstants.SortingOrder.TutorialScreenUI;
			GetComponent<Canvas>().sortingLayerName = SortingLayerConstants.SortingLayerNames.TutorialScreenUI;
		}

		protected override void Deinitialize()
		{
		}

		public void StartGame()
		{
			if (_gameStarted)
			{
				return;
			}

			_gameStarted = true;
			GameplayLevelManager.Instance.StartTutorialLevel();
			gameObject.SetActive(false);
		}
	}
}
