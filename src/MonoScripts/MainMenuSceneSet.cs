/*
 * Marks a main menu object that survives scene loads and is found lazily, then cached, through
 * Instance.
 */
using UnityEngine;

namespace Assets.Scripts.MonoScripts
{
	public class MainMenuSceneSet : MonoBehaviour
	{
		private static MainMenuSceneSet _instance;

		public static MainMenuSceneSet Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = FindObjectOfType<MainMenuSceneSet>();
				}
				return _instance;
			}
		}

		private void Awake()
		{
			DontDestroyOnLoad(gameObject);
		}
	}
}
