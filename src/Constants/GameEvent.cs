/*
 * Names the events that game systems send to each other, each pinned to an explicit integer so a
 * member's value stays the same however the list is reordered or regrouped.
 */
namespace Assets.Scripts.Constants {
  public enum GameEvent {
    #region General
    OnGameplayLevelSceneFinishedLoading = 13,
    #endregion General

    #region Loading Screen
    StartLoadingScreen = 30,
    OnLoadingScreenIntroduced = 31,
    FinishLoadingScreen = 32,
    OnLoadingScreenFinished = 33,
    #endregion Loading Screen

    #region Gameplay Level
    OnPlayerCharacterIntroduced = 34,
    OnPlayerCharacterDie = 35,
    OnPlayerCharacterDieAnimationFinished = 36,
    OnPlayerCollectedCoin = 37,
    OnLevelDifficultyChanged = 38,
    OnGamePlayLevelStarted = 39,
    #endregion Gameplay Level


    #region Before FinishLevel Game Event Reference

    FinishLevel = 50,
    ShowScoreScreen = 60,
    #endregion Before FinishLevel Game Event Reference

    #region Gameplay Camera
    /// <summary>
    /// Values do not follow declaration order: this 40 comes after 50 and 60, so sort or compare
    /// events by their values, not by their place in this list.
    /// </summary>
    UpdateGameplayCameraFollowTarget = 40,
    #endregion Gameplay Camera

    #region Lottery System
    RevealCoinGift = 80,
    RevealCharacterGift = 81,
    RevealLevelGift = 82,
    OnGiftLotteryPriceLoaded = 83,
    StartOpenGiftAnimation = 84,
    OnGiftLotteryFinished = 85,
    SpawnGiftPrice = 86,

    PassFixedGiftInfoCharacter = 90,
    PassFixedGiftInfoLevel = 91,
    PassFixedGiftInfoCoin = 92,
    #endregion Lottery System

    #region Menu
    OnGamePauseToogled = 200,
    OnLanguageChanged = 201,
    #endregion Menu


    #region Game Lifecycle
    /// <summary>
    /// C# accepts duplicate values, which would make two names compare equal. The next lifecycle
    /// event therefore cannot take 101, which OnAdsFinished already uses.
    /// </summary>
    StartGameplayLevel = 100,
    #endregion Game Lifecycle


    #region AdColony
    OnAdsFinished = 101,
    OnAdsFailed = 102,
    #endregion AdColony

    #region Debug
    OnGameEventSent = 999
    #endregion Debug
  }
}
