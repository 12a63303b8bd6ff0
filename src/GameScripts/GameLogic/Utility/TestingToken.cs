/*
 * When woken, marks its object to persist across scene loads and immediately loads the
 * level-testing menu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Scripts.GameScripts.GameLogic.Utility
{
	public class TestingToken : MonoBehaviour
	{
		void Awake()
		{
			DontDestroyOnLoad(gameObject);
			SceneManager.LoadScene("LevelTestingMenu");
		}
	}
}
