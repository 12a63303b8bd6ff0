/*
 * Test menu for jumping straight into any gameplay level with any character. Initialize builds the
 * character list from every enum value, and the level list from the level values the game manager
 * accepts as gameplay levels. Arrow-style buttons cycle through both lists with wraparound, and
 * StartTesting loads the chosen pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Constants;
using Assets.Scripts.Managers;

namespace Assets.Scripts.GameScripts.GameLogic.Utility
{
	public class LevelTesting : GameLogic
	{
		public Text CharacterSelectionText;
		public Text LevelSelectionText;

		private List<GameConstants.PlayerCharacter> _playerCharacters;
		private List<GameConstants.Level> _levels;
		/// <summary>
		/// Static, so the selection survives returning to this menu from a test level; the lists
		/// are rebuilt on each initialization.
		/// </summary>
		private static int _currentLevelIndex;
		private static int _currentPlayerCharacterIndex = 0;

		// ------------ Action Event ------------

		public void StartTesting()
		{
			GameManager.Instance.LoadGameplayLevel(_levels[_currentLevelIndex] , _playerCharacters[_currentPlayerCharacterIndex], false);
		}

		// ------------ Base Method Region ------------

		protected override void Initialize()
		{
			_playerCharacters = Enum.GetValues(typeof(GameConstants.PlayerCharacter)).Cast<GameConstants.PlayerCharacter>().Where(c => c != GameConstants.PlayerCharacter.Random).ToList();
			// Menus and other non-gameplay levels are filtered out, so only playable levels can be
			// chosen.
			_levels = Enum.GetValues(typeof(GameConstants.Level)).Cast<GameConstants.Level>().Where(l => GameManager.Instance.IsGamePlayerLevel(l) && l != GameConstants.Level.Loading && l != GameConstants.Level.Random).ToList();

			RefreshUI();
			GameManager.Instance.SceneFinishedInitialization = true;
		}

		protected override void Deinitialize()
		{
		}

		public void SelectNextCharacter()
		{
			_currentPlayerCharacterIndex = (_currentPlayerCharacterIndex + 1) % _playerCharacters.Count;
			RefreshUI();
		}

		public void SelectPreviousCharacter()
		{
			// Wraps from the first entry to the last. With 4 characters, index 0 becomes 3;
			// otherwise it steps back by one.
			_currentPlayerCharacterIndex = (_currentPlayerCharacterIndex - 1) == -1 ? _playerCharacters.Count - 1 : _currentPlayerCharacterIndex - 1;
			RefreshUI();
		}

		public void SelectNextLevel()
		{
			// Wraps forward. With 5 levels, index 4 becomes 0.
			_currentLevelIndex = (_currentLevelIndex + 1) % _levels.Count;
			RefreshUI();
		}

		public void SelectPreviousLevel()
		{
            _currentLevelIndex = (_currentLevelIndex - 1) == -1 ? _levels.Count - 1 : _currentLevelIndex - 1;
			RefreshUI();
		}

		private void RefreshUI()
		{
			CharacterSelectionText.text = _playerCharacters[_currentPlayerCharacterIndex].ToString();
			LevelSelectionText.text = _levels[_currentLevelIndex].ToString();
		}
	}
}
