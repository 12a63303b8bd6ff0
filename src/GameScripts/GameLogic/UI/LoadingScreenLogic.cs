using System.Collections;
using Assets.Scripts.Attributes;

using Assets.Scripts.Constants;
using Assets.Scripts.Managers;

using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.UI
{
    public class LoadingScreenLogic : GameLogic
    {
        /// <summary>
        /// The LoadingScreen canvas GameObject
        /// </summary>
        public GameObject LoadingScreenCanvasGameObject;

        /// <summary>
        /// The Loading screen panel that fills the screen with color
        /// </summary>
        public GameObject LoadingScreenPanel;

        /// <summary>
        /// The Loading screen logo animation game object
        /// </summary>
        public GameObject LoadingScreenLogo;

        /// <summary>
        /// The Loading screen particle system
        /// </summary>
        public ParticleSystem LoadingScreenParticleSystem;

        /// <summary>
        /// The audio clip that is played when the logo falls
        /// </summary>
        public AudioClip LogoFallSoundEffect;

        /// <summary>
        /// The audio clip that is played when the logo drops to the ground
        /// </summary>
        public AudioClip LogoDropSoundEffect;

        private static LoadingScreenLogic _instance;

        /// <summary>
        /// The FirstTimeInitialize method.
        /// </summary>
        protected override void FirstTimeInitialize()
        {
            if (_instance != null)
            {
                DestroyImmediate(LoadingScreenCanvasGameObject);
                DestroyImmediate(gameObject);
            }
            else
            {
                _instance = this;

                this.LoadingScreenCanvasGameObject.GetComponent<Canvas>().sortingOrder = (int)SortingLayerConstants.SortingOrder.LoadingScreenUI;
                this.LoadingScreenCanvasGameObject.GetComponent<Canvas>().sortingLayerName = SortingLayerConstants.SortingLayerNames.LoadingScreenUI;

                base.FirstTimeInitialize();

                DontDestroyOnLoad(gameObject);
                DontDestroyOnLoad(this.LoadingScreenCanvasGameObject);
            }
        }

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

        [GameEvent(GameEvent.StartLoadingScreen)]
        public void StartLoadingScreen()
        {
            PlayerPrefs.Save();
            StartCoroutine(StartLoadingScreenHelper());
        }

        private IEnumerator StartLoadingScreenHelper()
        {
            LoadingScreenLogo.transform.position = new Vector3(LoadingScreenLogo.transform.position.x, 800.0f,
                LoadingScreenLogo.transform.position.z);
            LoadingScreenPanel.SetActive(true);
            LoadingScreenLogo.SetActive(true);

            LoadingScreenLogo.MoveBy(new Vector3(0.0f, -1000.0f, 0.0f), 1.5f, 0.0f, EaseType.easeOutBounce);

            yield return new WaitForSeconds(0.75f);

            LoadingScreenParticleSystem.Play();

            this.TriggerGameEvent(GameEvent.OnLoadingScreenIntroduced);
        }

        [GameEvent(GameEvent.FinishLoadingScreen)]
        public void FinishLoadingScreen()
        {
            StartCoroutine(FinishLoadingScreenHelper());
        }

        private IEnumerator FinishLoadingScreenHelper()
        {
            yield return new WaitForSeconds(0.1f);

            iTween.Stop();

            LoadingScreenPanel.SetActive(false);
            LoadingScreenLogo.SetActive(false);

            LoadingScreenParticleSystem.Stop();

            this.TriggerGameEvent(GameEvent.OnLoadingScreenFinished);
        }
    }
}
