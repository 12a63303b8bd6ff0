using System.Collections;

using Assets.Scripts.Attributes;
using Assets.Scripts.Constants;
using Assets.Scripts.Managers;
using Assets.Scripts.Utility;

using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.GameScripts.GameLogic.UI
{

    /// <summary>
    /// The GameplayUI class. Child of GameLogic class.
    /// </summary>
    public class GameplayUI : GameLogic
    {
        /// <summary>
        /// The tooglePause flag.
        /// </summary>
        private bool _tooglePause;

        /// <summary>
        /// The pause screen canvas.
        /// </summary>
        public GameObject PauseScreenCanvasGameObject;

        /// <summary>
        /// The pause button game object. For disappear and appear.
        /// </summary>
        public GameObject PauseButton;

        /// <summary>
        /// The coin icon image in GameplayUI.
        /// </summary>
        public Image CoinIconImage;

        /// <summary>
        /// The coin amount text in GameplayUI.
        /// </summary>
        public Text CoinAmountText;

        /// <summary>
        /// The score text. for showing player score.
        /// </summary>
        public Text ScoreText;

        /// <summary>
        /// The back to main menu flag.
        /// </summary>
        private bool _backToMainMenu;

        /// <summary>
        /// The showing flag.
        /// </summary>
        private bool _showing;

        /// <summary>
        /// The show time.
        /// </summary>
        private float _showTime;

        /// <summary>
        /// The pos.
        /// </summary>
        private Vector3 _pos;

        /// <summary>
        /// The coin pos y offset.
        /// </summary>
        private float _coinPosYOffset;

        /// <summary>
        /// The coin color a value.
        /// </summary>
        private float _coinColorA;

        /// <summary>
        /// The coin show coroutine.
        /// </summary>
        private Coroutine _coinShow;

        /// <summary>
        /// The coin withdraw coroutine.
        /// </summary>
        private Coroutine _coinWithdraw;

        /// <summary>
        /// The cointAmount.
        /// </summary>
        private int _cointAmount;

        /// <summary>
        /// The tutorial panel.
        /// </summary>
        public GameObject TutorialPanel;

        #region GameLogic Methods

        /// <summary>
        /// The Initialize method.
        /// </summary>
        protected override void Initialize()
        {
            GetComponent<Canvas>().sortingLayerName = SortingLayerConstants.SortingLayerNames.GameplayUI;
            GetComponent<Canvas>().sortingOrder = (int)SortingLayerConstants.SortingOrder.GameplayUI;
            PauseScreenCanvasGameObject.GetComponent<Canvas>().sortingLayerName = SortingLayerConstants.SortingLayerNames.PauseScreenUI;
            PauseScreenCanvasGameObject.GetComponent<Canvas>().sortingOrder = (int)SortingLayerConstants.SortingOrder.PauseScreenUI;

            CoinAmountText.text = PlayerPrefManager.Instance.GetCurrentCoinAmount().ToString();
            _cointAmount = PlayerPrefManager.Instance.GetCurrentCoinAmount();
            _tooglePause = false;
        }

        /// <summary>
        /// The Deinitialize method.
        /// </summary>
        protected override void Deinitialize()
        {
        }

        /// <summary>
        /// The LateUpdate method.
        /// </summary>
        protected void LateUpdate()
        {
            // This is to avoid pausing frame and the frame after it
            if (_tooglePause)
            {
                PauseScreenCanvasGameObject.SetActive(false);
                PauseButton.SetActive(true);

                GameManager.Instance.TooglePause();
                _tooglePause = false;
            }
        }

        #endregion

        #region User Input Events

        /// <summary>
        /// Pauses the game.
        /// </summary>
        public void ToogleGamePause()
        {
            if (GameManager.GameIsPaused)
            {
                _tooglePause = true;
            }
            else
            {
                GameManager.Instance.TooglePause();
                PauseButton.SetActive(false);
                PauseScreenCanvasGameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Loads the main menu.
        /// </summary>
        public void BackToMainMenu()
        {
            if (_backToMainMenu)
            {
                return;
            }

            _backToMainMenu = true;

            // Leaving ends the level and lifts the pause's time stop, so the loading screen's waits run.
            GameplayLevelManager.Instance.LevelInProcess = false;
            Time.timeScale = 1;
            GameManager.Instance.LoadLevel(GameConstants.Level.MainMenu);
        }

        /// <summary>
        /// Blocks the next input in the touch input manager
        /// </summary>
        public void BlockTouchInputManagerNextInput()
        {
            TouchInputManager.Instance.BlockInput = true;
        }

        /// <summary>
        /// Unblocks the next input in the touch input manager
        /// </summary>
        public void UnBlockTouchInputManagerNextInput()
        {
            TouchInputManager.Instance.BlockInput = false;
        }

        #endregion

        #region Handle score text in HUD
        /// <summary>
        /// Executes the PlayerCharacter OnPlayerCharacterDie event.
        /// </summary>
        [GameEvent(GameEvent.OnPlayerCharacterDie)]
        public void OnPlayerCharacterDie()
        {
            PauseButton.SetActive(false);
        }
        #endregion

        [GameEvent(GameEvent.OnPlayerCharacterIntroduced)]
        public void OnPlayerCharacterIntroduced()
        {
            TutorialPanel.SetActive(true);
        }

        [GameEvent(GameEvent.OnPlayerCollectedCoin)]
        public void OnPlayerCollectedCoin(int amount)
        {
            _cointAmount += amount;
            if (_showing)
            {
                StopCoroutine(_coinShow);
                if (_coinWithdraw != null)
                {
                    StopCoroutine(_coinWithdraw);
                }
                _coinShow = StartCoroutine(CoinShow(amount));
            }
            else
            {
                _showing = true;
                _showTime = 0.0f;

                _coinShow = StartCoroutine(CoinShow(amount));
            }
        }


        IEnumerator CoinShow(int amount)
        {
            while (_showTime < 0.5f && _coinPosYOffset >= -40.0f)
            {
                _coinPosYOffset = Mathf.Min(Easing.EaseOut(_showTime, EasingType.Cubic) * -60.0f, _coinPosYOffset);
                _coinColorA = Mathf.Max(Easing.EaseOut(_showTime, EasingType.Cubic), _coinColorA);

                _showTime += Time.deltaTime;

                yield return new WaitForSeconds(Time.deltaTime);
            }

            CoinAmountText.text = _cointAmount.ToString();

            while (_coinPosYOffset >= -60.0f || _coinColorA < 1.0f)
            {
                _coinPosYOffset = Mathf.Min(Easing.EaseOut(_showTime, EasingType.Cubic) * -60.0f, _coinPosYOffset);
                _coinColorA = Mathf.Max(Easing.EaseOut(_showTime, EasingType.Cubic), _coinColorA);

                _showTime += Time.deltaTime;

                yield return new WaitForSeconds(Time.deltaTime);
            }

            yield return new WaitForSeconds(0.3f);

            _coinWithdraw = StartCoroutine(CoinWithdraw());
        }

        IEnumerator CoinWithdraw()
        {
            while (_coinPosYOffset < 0.0f || _coinColorA > 0.0f)
            {
                _coinPosYOffset = Mathf.Max(Easing.EaseOut(_showTime, EasingType.Cubic) * -60.0f, _coinPosYOffset);
                _coinColorA = Mathf.Min(Easing.EaseOut(_showTime, EasingType.Cubic), _coinColorA);

                _showTime -= Time.deltaTime;

                yield return new WaitForSeconds(Time.deltaTime);
            }

            _showing = false;
        }

        protected void Update()
        {
            if (_pos == Vector3.zero && (CoinIconImage.transform.localPosition != Vector3.zero))
            {
                _pos = new Vector3(CoinIconImage.transform.localPosition.x,
                    CoinIconImage.transform.localPosition.y + 60.0f,
                    CoinIconImage.transform.localPosition.z);
            }

            if (_pos != Vector3.zero)
            {
                CoinIconImage.transform.localPosition = new Vector3(_pos.x, _pos.y + _coinPosYOffset, _pos.z);
                CoinAmountText.color = new Color(CoinAmountText.color.r, CoinAmountText.color.g,
                    CoinAmountText.color.b, _coinColorA);
                CoinIconImage.color = new Color(CoinIconImage.color.r, CoinIconImage.color.g,
                    CoinIconImage.color.b, _coinColorA);
            }

            if (GameplayLevelManager.Instance != null)
            {
                ScoreText.text = GameplayLevelManager.Instance.PlayerScore + "M";
            }
        }
    }
}
