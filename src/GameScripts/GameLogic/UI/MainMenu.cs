/*
 * Drives a Unity main menu scene where the player picks a character and a level, opens coin or
 * free gift lotteries, watches ads and reaches social links before a scene is loaded. Initialize
 * starts one coroutine that loads level images and then character boxes from Resources, reads the
 * stored coin and free gift state, fills the two side button slots, and finally sets
 * _menuInitialized. Update does its per-frame work only after that flag is set: it snaps the
 * character strip to the nearest box, eases the level images toward the chosen level, and counts
 * down the free gift timer. Every path that loads another scene first sets _startedNextScene, so
 * only one such request is made per menu instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Attributes;
using Assets.Scripts.Constants;
using Assets.Scripts.Managers;
using Assets.Scripts.Utility;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using GameConstants = Assets.Scripts.Constants.GameConstants;

namespace Assets.Scripts.GameScripts.GameLogic.UI
{
    public class MainMenu : GameLogic
    {
        #region Methods

        /// <summary>
        /// Unity appends "(Clone)" to instantiated objects, which is seven characters; stripping it
        /// leaves the enum name so boxes and images can be parsed back into characters and levels.
        /// </summary>
        private const int CloneSuffixLength = 7;
        private const string CharacterBoxPrefabPath = "Prefabs/UI/MainMenu/CharacterBoxes/";
        private const string LevelSelectionImagePrefabPath = "Prefabs/UI/MainMenu/LevelSelectionImages/";
        public GameObject MainMenuCanvas;
        public GameObject PlayButton;
        public GameObject MiddleGiftButton;
        /// <summary>
        /// Holds every character box and level image this menu instantiates, so Deinitialize can
        /// destroy them all.
        /// </summary>
        public List<GameObject> BoxesCache;

        /// <summary>
        /// Gates Update work and the non-free gift button until InitializeMenu has finished,
        /// because those read lists and values that the coroutine fills.
        /// </summary>
        private bool _menuInitialized = false;
        private enum SocialAction
        {
            RateApp,
            FacebookLike,
            TwitterLike,
            GooglePlusLike,
            FacebookShare,
            TwitterShare,
            GooglePlusShare
        }

        private struct ButtonPair
        {
            public GameObject LeftButton;
            public GameObject RightButton;
        }

        /// <summary>
        /// Static, so the choice is shared across instances and keeps its value when the menu is
        /// created again; ClampSelectedCharacter writes it and StartGamePlayLevel reads it.
        /// </summary>
        public static GameConstants.PlayerCharacter CurrentSelectedCharacter = GameConstants.PlayerCharacter.SillyChicken;
        public static GameConstants.Level CurrentSelectedLevel = GameConstants.Level.DefaultLevel;

        public AudioClip ButtonPressedSound;
        public AudioClip ButtonReleasedSound;
        // Prevent pressing more than 1 button
        private bool _startedNextScene = false;

        //setting panel
        public GameObject SettingPanel;
        public GameObject SettingButton;

        //Gift coins
        public Text GiftCoinNumberText;
        /// <summary>
        /// Cached by UpdateGiftCoinAmount and compared against the gift price by
        /// EnoughCoinForNonFreeGift.
        /// </summary>
        private int _currentCoinAmount;

        //Free gift panel
        public Text FreeGiftInText;
        public Text FreeGiftTimerText;
        private int _currentFreeGiftNumber;
        /// <summary>
        /// Remaining time to the next free gift, counted down each frame by UpdateFreeGiftTimer and
        /// reset from PlayerPrefManager whenever its UpdateFreeGift callback runs.
        /// </summary>
        private TimeSpan _freeGiftTimer;
        private bool _showFreeGiftTimer;
        #region Button selection
        /// <summary>
        /// The buttons now shown in the left and right side slots, so SwitchSideButton can hide the
        /// previous one before showing a new one.
        /// </summary>
        public GameObject CurrentLeftButton;
        public GameObject CurrentRightButton;
        public GameObject RateAppButtonLeft;
        public GameObject RateAppButtonRight;
        public GameObject FreeGiftButtonLeft;
        public GameObject FreeGiftButtonRight;
        public GameObject WatchAdButtonLeft;
        public GameObject WatchAdButtonRight;
        public GameObject FacebookLikeButtonLeft;
        public GameObject FacebookLikeButtonRight;
        public GameObject TwitterLikeButtonLeft;
        public GameObject TwitterLikeButtonRight;
        public GameObject GooglePlusLikeButtonLeft;
        public GameObject GooglePlusLikeButtonRight;
        public GameObject FacebookShareButtonLeft;
        public GameObject FacebookShareButtonRight;
        public GameObject TwitterShareButtonLeft;
        public GameObject TwitterShareButtonRight;
        public GameObject GooglePlusShareButtonLeft;
        public GameObject GooglePlusShareButtonRight;
        #endregion

        //Character Selection
        public GameObject CurrentSelectedBox;
        /// <summary>
        /// Captured after the boxes are loaded, and used as the fixed x position that the nearest
        /// box is pulled toward.
        /// </summary>
        public Vector2 CharacterBoxesUIListInitialPosition;

        public GameObject CharacterBoxesUIList;
        public List<GameObject> CharacterBoxes;
        public HorizontalLayoutGroup HorizontalLayoutGroup;

        #region Level Selection
        /// <summary>
        /// Index into LevelImages of the shown level; SelectNextLevel and SelectPreviousLevel keep
        /// it within 0 and Count - 1.
        /// </summary>
        public static int CurrentSelectedLevelGameObjectIndex;
        public GameObject LevelSelectLeftButton;
        public GameObject LevelSelectRightButton;
        public GameObject LevelImagesHolder;
        public List<GameObject> LevelImages;
        /// <summary>
        /// Width of one level image, used as the spacing between images and as the scroll step per
        /// level.
        /// </summary>
        private float _levelImageDistance;
        /// <summary>
        /// Horizontal distance still to scroll; UpdateLevelImagesPosition consumes it a fraction at
        /// a time and the select methods add or remove one image width.
        /// </summary>
        private float _levelImageMoveAmount;
        #endregion

        #region Pre-Alpha
        public GameObject PreAlphaWelcomePanel;
        public GameObject InfosFieldsPanel;
        public GameObject Warning;
        public InputField AgeInputField;
        public Toggle MaleToggle;
        public Toggle FemaleToggle;
        #endregion

        //Sounds
        public void PlayButtonPressedSound()
        {
            AudioSource.PlayClipAtPoint(ButtonPressedSound, Camera.main.transform.position);
        }

        public void PlayButtonReleasedSound()
        {
            AudioSource.PlayClipAtPoint(ButtonReleasedSound, Camera.main.transform.position);
        }

        protected override void Initialize()
        {
            // Both flags are reset so a new menu instance starts with its buttons enabled and
            // Update idle until loading ends.
            _startedNextScene = false;
            _menuInitialized = false;
            BoxesCache = new List<GameObject>();
            MainMenuCanvas.GetComponent<Canvas>().sortingLayerName = SortingLayerConstants.SortingLayerNames.MainMenuUI;
            MainMenuCanvas.GetComponent<Canvas>().sortingOrder = (int)SortingLayerConstants.SortingOrder.MainMenuUI;
            // Loading is asynchronous, so everything that needs the boxes and images happens
            // inside InitializeMenu rather than here.
            StartCoroutine(InitializeMenu());
        }

        private IEnumerator InitializeMenu()
        {
            // Levels are loaded before characters; the parent position is read only after the
            // boxes exist and have been laid out.
            yield return StartCoroutine(LoadLevelSelectionImages());
            yield return StartCoroutine(LoadChracterBoxes());
            CharacterBoxesUIListInitialPosition = CharacterBoxesUIList.transform.parent.position;
            // CurrentSelectedBox is set at the end of LoadChracterBoxes, so this event must come
            // after that coroutine.
            CurrentSelectedBox.TriggerGameScriptEvent(GameScriptEvent.OnCharacterSelectionBoxChoosen);
            UpdateGiftCoinAmount();
            // UpdateFreeGift must run before SelectSideButtons, which decides the slots from
            // _currentFreeGiftNumber.
            UpdateFreeGift();
            // All side buttons are hidden first so that only the ones chosen by SelectSideButtons
            // stay visible.
            HideSideButtons();
            SelectSideButtons();
            _menuInitialized = true;
            GameManager.Instance.SceneFinishedInitialization = true;
        }

        protected override void Deinitialize()
        {
            // Destroys the instantiated boxes and level images; the prefabs loaded from Resources
            // are not destroyed.
            BoxesCache.ForEach(Destroy);
        }
        protected void Update()
        {
            ClampSelectedCharacter();
            UpdateLevelImagesPosition();
            UpdateFreeGiftTimer();
        }

        protected void OnApplicationFocus(bool focusStatus)
        {
            if (focusStatus)
            {
                // Reloads the remaining time from PlayerPrefManager instead of trusting the
                // per-frame countdown after the app was out of focus.
                RefreshFreeGiftTimer();
            }
        }
        #endregion

        #region PlayButton
        public void StartGamePlayLevel()
        {
            if (_startedNextScene)
            {
                return;
            }

            // Locked selections do nothing; the grey play button set by ClampSelectedCharacter is
            // only visual, so this check is what actually blocks play.
            if (PlayerPrefManager.Instance.IsCharacterUnlocked(CurrentSelectedCharacter) == false ||
                PlayerPrefManager.Instance.IsLevelUnlocked(CurrentSelectedLevel) == false)
            {
                return;
            }
            _startedNextScene = true;
            GameConstants.PlayerCharacter character = CurrentSelectedCharacter;
            GameConstants.Level level = CurrentSelectedLevel;
            // Random is turned into a real choice here, picked evenly from unlocked entries with
            // Random itself left out, so the level loader never receives Random.
            if (character == GameConstants.PlayerCharacter.Random)
            {
                var unlockedCharacter = PlayerPrefManager.Instance.GetUnlockedCharacters().
                    Where(c => c != GameConstants.PlayerCharacter.Random).ToList();
                character = unlockedCharacter[UnityEngine.Random.Range(0, unlockedCharacter.Count)];
            }
            if (level == GameConstants.Level.Random)
            {
                var unlockedLevel = PlayerPrefManager.Instance.GetUnlockedLevels().
                    Where(l => l != GameConstants.Level.Random).ToList();
                level = unlockedLevel[UnityEngine.Random.Range(0, unlockedLevel.Count)];
            }
            GameManager.Instance.LoadGameplayLevel(level, character);
        }

        #region Settings Panel
        public void OpenSettingsPanel()
        {
            SettingPanel.SetActive(true);
            SettingButton.SetActive(false);
        }

        public void CloseSettingsPanel()
        {
            SettingPanel.SetActive(false);
            SettingButton.SetActive(true);
        }

        public void ToogleSoundOnOff()
        {
            AudioManager.Instance.ToogleSoundOnOff();
        }

        public void ToogleMusicOnOff()
        {
        }
        #endregion
        #endregion

        #region Gift Nonfree

        private void UpdateGiftCoinAmount()
        {
            _currentCoinAmount = PlayerPrefManager.Instance.GetCurrentCoinAmount();
            // Shows coins over price, e.g. 120 coins with a price of 100 gives "120/100" and
            // enables the button.
            GiftCoinNumberText.text = _currentCoinAmount + "/" + GameManager.Instance.NonFreeGiftPrice;
            Button button = MiddleGiftButton.GetComponent<Button>();
            Image image = MiddleGiftButton.GetComponent<Image>();
            if (EnoughCoinForNonFreeGift())
            {
                MiddleGiftButton.TriggerGameScriptEvent(GameScriptEvent.SetAnimatorBoolState, "Shake", true);
                button.interactable = true;
                image.color = new Color(255, 255, 255);
            }
            else
            {
                MiddleGiftButton.TriggerGameScriptEvent(GameScriptEvent.SetAnimatorBoolState, "Shake", false);
                button.interactable = false;
                // Not enough coins: the button is greyed to 150/255 and made non-interactive, and
                // the shake animation is turned off.
                image.color = new Color(150f / 255f, 150f / 255f, 150f / 255f);
            }
        }

        public void OpenNonFreeGift()
        {
            // The coin amount is read only during InitializeMenu, so a press before that point
            // would compare against zero.
            if (!_menuInitialized)
            {
                return;
            }
            if (_startedNextScene)
            {
                return;
            }
            if (EnoughCoinForNonFreeGift())
            {
                _startedNextScene = true;
                GameManager.Instance.LoadLevel(GameConstants.Level.NonFreeGiftLottery);
            }
            else
            {
                return;
            }
        }

        private bool EnoughCoinForNonFreeGift()
        {
            return _currentCoinAmount >= GameManager.Instance.NonFreeGiftPrice;
        }

        #endregion

        #region Gift Free

        private void UpdateFreeGift()
        {
            FreeGiftInText.enabled = false;
            FreeGiftTimerText.enabled = false;
            _showFreeGiftTimer = false;
            // The callback receives whether a countdown applies; it sets the remaining seconds and
            // shows or hides both texts, and the null check leaves the texts alone if they no
            // longer exist when it runs.
            PlayerPrefManager.Instance.UpdateFreeGift((timerEnable) =>
            {
                _freeGiftTimer = TimeSpan.FromSeconds(PlayerPrefManager.Instance.TimeToNextFreeGift());
                _showFreeGiftTimer = timerEnable;
                if (FreeGiftInText != null)
                {
                    FreeGiftInText.enabled = timerEnable;
                    FreeGiftTimerText.enabled = timerEnable;
                }
            });

            // The gift count decides how many side slots show the free gift button in
            // SelectSideButtons.
            _currentFreeGiftNumber = PlayerPrefManager.Instance.GetCurrentFreeGiftNumber();
            FreeGiftTimerText.text = string.Empty;
        }

        private void UpdateFreeGiftTimer()
        {
            if (!_menuInitialized)
            {
                return;
            }
            // The countdown only runs when no free gift is waiting and the callback asked for a
            // timer.
            if (_currentFreeGiftNumber > 0 || !_showFreeGiftTimer)
            {
                return;
            }

            // Formats from the Hours, Minutes and Seconds parts, e.g. 1 h 5 min 9 s shows
            // "01:05:09".
            FreeGiftTimerText.text = _freeGiftTimer.Hours.ToString("00") + ":" + _freeGiftTimer.Minutes.ToString("00") + ":" + _freeGiftTimer.Seconds.ToString("00");
            _freeGiftTimer = _freeGiftTimer.Subtract(TimeSpan.FromSeconds(Time.deltaTime));
            // When the timer reaches zero, one gift is granted and the left slot is switched to
            // the free gift button; the count is now above zero, so later frames return early.
            if (_freeGiftTimer.TotalSeconds <= 0)
            {
                PlayerPrefManager.Instance.IncrementCurrentFreeGiftNumber();
                _currentFreeGiftNumber = PlayerPrefManager.Instance.GetCurrentFreeGiftNumber();
                FreeGiftTimerText.text = string.Empty;

                CurrentLeftButton.SetActive(false);
                FreeGiftButtonLeft.SetActive(true);
                CurrentLeftButton = FreeGiftButtonLeft;
                FreeGiftInText.enabled = false;
                FreeGiftTimerText.enabled = false;
            }
        }

        private void RefreshFreeGiftTimer()
        {
            _showFreeGiftTimer = false;
            // Same as UpdateFreeGift but leaves text visibility and the gift count as they are.
            PlayerPrefManager.Instance.UpdateFreeGift((timerEnable) =>
            {
                _freeGiftTimer = TimeSpan.FromSeconds(PlayerPrefManager.Instance.TimeToNextFreeGift());
                _showFreeGiftTimer = timerEnable;
            });
        }

        public void OpenFreeGift()
        {
            if (_startedNextScene)
            {
                return;
            }
            _startedNextScene = true;
            GameManager.Instance.LoadLevel(GameConstants.Level.FreeGiftLottery);
        }

        private void HideSideButtons()
        {
            RateAppButtonLeft.SetActive(false);
            RateAppButtonRight.SetActive(false);
            FreeGiftButtonLeft.SetActive(false);
            FreeGiftButtonRight.SetActive(false);
            WatchAdButtonLeft.SetActive(false);
            WatchAdButtonRight.SetActive(false);
            FacebookLikeButtonLeft.SetActive(false);
            FacebookLikeButtonRight.SetActive(false);
            TwitterLikeButtonLeft.SetActive(false);
            TwitterLikeButtonRight.SetActive(false);
            GooglePlusLikeButtonLeft.SetActive(false);
            GooglePlusLikeButtonRight.SetActive(false);
            FacebookShareButtonLeft.SetActive(false);
            FacebookShareButtonRight.SetActive(false);
            TwitterShareButtonLeft.SetActive(false);
            TwitterShareButtonRight.SetActive(false);
            GooglePlusShareButtonLeft.SetActive(false);
            GooglePlusShareButtonRight.SetActive(false);
        }

        private void SelectSideButtons()
        {
            int buttonChosenNum = 0;
            // With two gifts the free gift pair is passed twice: the first call fills the left
            // slot and the second the right, so both slots show a free gift and buttonChosenNum
            // reaches 2.
            if (_currentFreeGiftNumber == 2)
            {
                SwitchSideButton(FreeGiftButtonLeft, FreeGiftButtonRight, ref buttonChosenNum);
                SwitchSideButton(FreeGiftButtonLeft, FreeGiftButtonRight, ref buttonChosenNum);
            }
            if (_currentFreeGiftNumber == 1)
            {
                SwitchSideButton(FreeGiftButtonLeft, FreeGiftButtonRight, ref buttonChosenNum);
            }

            // With both slots already full, SwitchSideButton does nothing, so the ad button only
            // appears when a slot is free.
            if (AdsManager.Instance.HasAdsToShow())
            {
                SwitchSideButton(WatchAdButtonLeft, WatchAdButtonRight, ref buttonChosenNum);
            }
            if (buttonChosenNum == 2)
            {
                return;
            }
            #region Social Media Likes
            // Actions the player has not done yet are placed before those already done, so unseen
            // actions get the free slots first; within each group the order is random.
            Dictionary<SocialAction, ButtonPair> likedButtons = new Dictionary<SocialAction, ButtonPair>();
            Dictionary<SocialAction, ButtonPair> notLikedButtons = new Dictionary<SocialAction, ButtonPair>();
            if (PlayerPrefManager.Instance.FacebookLiked() == false)
            {
                notLikedButtons.Add(SocialAction.FacebookLike, new ButtonPair() { LeftButton = FacebookLikeButtonLeft, RightButton = FacebookLikeButtonRight });
            }
            else
            {
                likedButtons.Add(SocialAction.FacebookLike, new ButtonPair() { LeftButton = FacebookLikeButtonLeft, RightButton = FacebookLikeButtonRight });
            }

            if (notLikedButtons.Count > 0)
            {
                // Each pass picks a random entry, places it and removes it, so an action is never
                // placed twice and the loop stops when the slots are full or the group is empty.
                while (buttonChosenNum < 2 && notLikedButtons.Count > 0)
                {
                    var temp = notLikedButtons.ElementAt(UnityEngine.Random.Range(0, notLikedButtons.Count));
                    SwitchSideButton(temp.Value.LeftButton, temp.Value.RightButton, ref buttonChosenNum);
                    notLikedButtons.Remove(temp.Key);
                }
            }
            if (likedButtons.Count > 0)
            {
                while (buttonChosenNum < 2 && likedButtons.Count > 0)
                {
                    var temp = likedButtons.ElementAt(UnityEngine.Random.Range(0, likedButtons.Count));
                    SwitchSideButton(temp.Value.LeftButton, temp.Value.RightButton, ref buttonChosenNum);
                    likedButtons.Remove(temp.Key);
                }
            }
            #endregion
        }
        /// <summary>
        /// Fills the next free slot: 0 means left, 1 means right, and any higher count leaves both
        /// slots as they are; only one button of each pair is used.
        /// </summary>
        private void SwitchSideButton(GameObject leftButton, GameObject rightButton, ref int buttonChosenNum)
        {
            if (buttonChosenNum == 0)
            {
                if (CurrentLeftButton != null)
                {
                    CurrentLeftButton.SetActive(false);
                }
                CurrentLeftButton = leftButton;
                leftButton.SetActive(true);
                buttonChosenNum++;
            }
            else if (buttonChosenNum == 1)
            {
                if (CurrentRightButton != null)
                {
                    CurrentRightButton.SetActive(false);
                }
                CurrentRightButton = rightButton;
                rightButton.SetActive(true);
                buttonChosenNum++;
            }
        }
        #endregion

        #region Show Video
        public void WatchAd()
        {
            AdsManager.Instance.ShowAds();
        }

        [GameEvent(GameEvent.OnAdsFinished)]
        public void OnAdsFinished()
        {
            // Blocks the other scene buttons while the reward scene loads; this runs when the ads
            // system raises OnAdsFinished.
            _startedNextScene = true;
            GameManager.Instance.LoadLevel(GameConstants.Level.AdsCoinReward);
        }
        #endregion
        #region Social Media Likes

        public void OpenFacebookFanPage()
        {
            // Marked as liked before the page opens, so the next menu places this button in the
            // already-liked group.
            PlayerPrefManager.Instance.SetFacebookLiked();
            Application.OpenURL("fb://profile/100000000000001");
            // Records the play count and total app time with the event.
            AnalyticsManager.Instance.TrackEvent("facebook_like_page", new Dictionary<string, object>
            {
                { "gamecount", PlayerPrefManager.Instance.GetGamePlayedCount() },
                { "lifetime",  PlayerPrefManager.Instance.GetTotalAppOpenedTime()}
            });
        }
        #endregion

        #region Character Selection

        private IEnumerator LoadChracterBoxes()
        {
            //Load characterbox prefab
            List<GameConstants.PlayerCharacter> characterEnumList = Enum.GetValues(typeof(GameConstants.PlayerCharacter)).Cast<GameConstants.PlayerCharacter>().
                Where(c => PlayerPrefManager.Instance.IsCharacterUnlocked(c)).OrderBy(c => (int)c).ToList();

            List<GameObject> prefabs = new List<GameObject>();
            foreach (GameConstants.PlayerCharacter character in characterEnumList)
            {
                // Prefab names must match the enum names; a character whose prefab is missing gets
                // no box.
                ResourceRequest resourceRequest = Resources.LoadAsync(CharacterBoxPrefabPath + character.ToString());
                yield return resourceRequest;
                if (resourceRequest != null && resourceRequest.asset != null)
                {
                    prefabs.Add(resourceRequest.asset as GameObject);
                }
            }
            CharacterBoxes = new List<GameObject>();
            foreach (GameObject prefab in prefabs)
            {
                GameObject characterbox = Instantiate(prefab, prefab.transform.position, prefab.transform.rotation);
                BoxesCache.Add(characterbox);
                // Passing false keeps the prefab's local layout so the HorizontalLayoutGroup can
                // place the box.
                characterbox.transform.SetParent(HorizontalLayoutGroup.transform, false);
                characterbox.name = characterbox.name.Remove(characterbox.name.Length - CloneSuffixLength);
                CharacterBoxes.Add(characterbox);
            }
            // The starting selection is the box whose stripped name parses to the stored
            // character.
            CurrentSelectedBox = CharacterBoxes.First(b => b.name.StringToEnum<GameConstants.PlayerCharacter>() == CurrentSelectedCharacter);
        }

        private void ClampSelectedCharacter()
        {
            if (!_menuInitialized)
            {
                return;
            }
            // The box nearest the captured centre x counts as selected, even while the strip is
            // still moving.
            GameObject closestCharacterBox = CharacterBoxes.OrderBy(b => Mathf.Abs(CharacterBoxesUIListInitialPosition.x - b.transform.position.x)).First();
            float differenceInX = Mathf.Abs(CharacterBoxesUIListInitialPosition.x - closestCharacterBox.transform.position.x);
            float startSpeedBoost = 0;
            // If the first box is more than 5 units right of centre or the last more than 5 units
            // left, the strip is past an end and the pull speed is doubled.
            if (CharacterBoxes.First().transform.position.x > CharacterBoxesUIListInitialPosition.x + 5 ||
                CharacterBoxes.Last().transform.position.x < CharacterBoxesUIListInitialPosition.x - 5)
            {
                startSpeedBoost = differenceInX * 3;
            }
            if (differenceInX > 1)
            {
                // Moves toward the nearest box at a speed of three times the distance; e.g. 20
                // units off gives 60 units per second, or 120 when past an end, and it stops
                // within 1 unit.
                CharacterBoxesUIList.transform.Translate(new Vector3((CharacterBoxesUIListInitialPosition.x - closestCharacterBox.transform.position.x) > 0 ? 1 : -1, 0, 0) * Time.deltaTime * (differenceInX * 3 + startSpeedBoost));
            }
            GameConstants.PlayerCharacter selectedCharacter = closestCharacterBox.name.StringToEnum<GameConstants.PlayerCharacter>();
            // Events and the play button colour change only when the selection changes, not on
            // every frame.
            if (selectedCharacter != CurrentSelectedCharacter)
            {
                CurrentSelectedCharacter = selectedCharacter;
                CurrentSelectedBox.TriggerGameScriptEvent(GameScriptEvent.OnCharacterSelectionBoxUnchoosen);
                CurrentSelectedBox = closestCharacterBox;
                if (PlayerPrefManager.Instance.IsCharacterUnlocked(CurrentSelectedCharacter) == true)
                {
                    PlayButton.GetComponent<Image>().UngreyImageColor();
                }
                else
                {
                    PlayButton.GetComponent<Image>().GreyOutImageColor();
                }
                closestCharacterBox.TriggerGameScriptEvent(GameScriptEvent.OnCharacterSelectionBoxChoosen);
            }
        }
        #endregion

        #region Level Selection
        private IEnumerator LoadLevelSelectionImages()
        {
            LevelImages = new List<GameObject>();
            List<GameConstants.Level> levelEnumList = Enum.GetValues(typeof(GameConstants.Level)).Cast<GameConstants.Level>().
                Where(l => PlayerPrefManager.Instance.IsLevelUnlocked(l)).OrderBy(l => (int)l).ToList();
            LevelSelectLeftButton.SetActive(true);
            LevelSelectRightButton.SetActive(true);
            // Only normal level is unlocked
            if(levelEnumList.Count() == 2)
            {
                levelEnumList.Remove(GameConstants.Level.Random);
                LevelSelectLeftButton.SetActive(false);
                LevelSelectRightButton.SetActive(false);
            }
            //Load levelSelectionImage prefab
            List<GameObject> prefabs = new List<GameObject>();
            foreach (GameConstants.Level level in levelEnumList)
            {
                ResourceRequest resourceRequest = Resources.LoadAsync(LevelSelectionImagePrefabPath + level.ToString());
                yield return resourceRequest;
                if (resourceRequest != null && resourceRequest.asset != null)
                {
                    prefabs.Add(resourceRequest.asset as GameObject);
                }
            }
            LevelImages = new List<GameObject>();
            float nextImageXCoordinate = 0;
            foreach (GameObject prefab in prefabs)
            {
                GameObject image = Instantiate(prefab, prefab.transform.position, prefab.transform.rotation);
                BoxesCache.Add(image);
                image.transform.SetParent(LevelImagesHolder.transform, false);
                // Spacing is taken from each image's width, so the last image's width is what
                // later moves use.
                _levelImageDistance = image.GetComponent<RectTransform>().rect.width;
                // Images are placed side by side, e.g. widths of 400 give x offsets of 0, 400 and
                // 800.
                image.transform.Translate(nextImageXCoordinate, 0, 0);
                nextImageXCoordinate += _levelImageDistance;
                image.name = image.name.Remove(image.name.Length - CloneSuffixLength);
                LevelImages.Add(image);
            };
            CurrentSelectedLevelGameObjectIndex = LevelImages.FindIndex(i => i.name.StringToEnum<GameConstants.Level>() == CurrentSelectedLevel);
            // Scrolls the stored level into view; index 2 with width 400 gives -800, which
            // UpdateLevelImagesPosition then eases in.
            _levelImageMoveAmount = -CurrentSelectedLevelGameObjectIndex * _levelImageDistance;
        }

        public void SelectNextLevel()
        {
            if (CurrentSelectedLevelGameObjectIndex == LevelImages.Count - 1)
            {
                return;
            }
            CurrentSelectedLevelGameObjectIndex ++;
            CurrentSelectedLevel = LevelImages[CurrentSelectedLevelGameObjectIndex].name.StringToEnum<GameConstants.Level>();
            // Moving to the next image slides all images left by one width; SelectPreviousLevel
            // slides them right.
            _levelImageMoveAmount -=  _levelImageDistance;
        }

		public void SelectPreviousLevel()
		{
            if (CurrentSelectedLevelGameObjectIndex == 0)
            {
                return;
            }
            CurrentSelectedLevelGameObjectIndex --;
            CurrentSelectedLevel = LevelImages[CurrentSelectedLevelGameObjectIndex].name.StringToEnum<GameConstants.Level>();
            _levelImageMoveAmount += _levelImageDistance;
		}

        private void UpdateLevelImagesPosition()
        {
            if (!_menuInitialized)
            {
                return;
            }
            if (!Mathf.Approximately(_levelImageMoveAmount, 0))
            {
                foreach (var image in LevelImages)
                {
                    // Each frame moves the images by a tenth of the remaining distance per 0.01 s
                    // and takes the same amount from what remains, which gives an ease-out; e.g.
                    // -800 at 0.016 s moves -128 and leaves -672.
                    image.transform.Translate(_levelImageMoveAmount * Time.deltaTime * 10, 0, 0);
                }
                _levelImageMoveAmount -= _levelImageMoveAmount * Time.deltaTime * 10;
            }
        }
        #endregion

        #region Pre-Alpha
        public void PreAlphaPanelNextStep()
        {
        }

        public void OpenPreAlphaWelcomePanel()
        {
        }

        public void OpenInfoFields()
        {
        }

        private void ClosePreAlphaWelcomePanel()
        {
        }

        public void ContactCS()
        {
            var email = "support@studio.example"; // email address
            var subject = MyEscapeURL("[AnimalDrop!]Pre Alpha CS contact");
            var body = MyEscapeURL("Please enter you message here");

            // Subject and body are percent-escaped so the mail client shows spaces and brackets as
            // typed.
            Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
            // Logs the contact with the same play count and lifetime values as the Facebook event.
            AnalyticsManager.Instance.TrackEvent("contact_cs", new Dictionary<string, object>
            {
                { "gamecount", PlayerPrefManager.Instance.GetGamePlayedCount() },
                { "lifetime",  PlayerPrefManager.Instance.GetTotalAppOpenedTime()}
            });
        }

        private string MyEscapeURL(string url)
        {
            return WWW.EscapeURL(url).Replace("+", "%20");
        }
        #endregion
    }
}
