/*
 * Stands in for the character's animation clips and their animation events: the intro clip plays when the
 * character is enabled and its end calls PlayerCharacter.OnPlayerCharacterIntroduced; the death clip plays when
 * the character dies and its end calls PlayerCharacter.OnPlayerCharacterDieAnimationFinished. On the gift box, the
 * reveal clip plays once its animator is set to RevealGift and its end calls LotteryGiftBoxImage.SpawnGiftPrice.
 * Each clip is its length of scaled time.
 */
using System;
using System.Collections;
using Assets.Scripts.Attributes;
using Assets.Scripts.Constants;
using Assets.Scripts.GameScripts;
using Assets.Scripts.GameScripts.GameLogic.LevelLogic;
using Assets.Scripts.GameScripts.GameLogic.UI;
using UnityEngine;

namespace Example
{
    public class ClipStandIn : GameScript
    {
        public float IntroClipLength = 1f;

        public float DeathClipLength = 1f;

        public float RevealClipLength = 1f;

        bool _revealPlayed;

        protected override void Initialize()
        {
            if (GetComponent<PlayerCharacter>() != null)
                StartCoroutine(Play(IntroClipLength, c => c.OnPlayerCharacterIntroduced()));
        }

        protected void Update()
        {
            var box = GetComponent<LotteryGiftBoxImage>();
            if (box != null && !_revealPlayed && GetComponent<Animator>().GetBool("RevealGift"))
            {
                _revealPlayed = true;
                StartCoroutine(Reveal(box));
            }
        }

        IEnumerator Reveal(LotteryGiftBoxImage box)
        {
            yield return new WaitForSeconds(RevealClipLength);
            box.SpawnGiftPrice();
        }

        [GameEvent(GameEvent.OnPlayerCharacterDie)]
        public void OnPlayerCharacterDie()
        {
            StartCoroutine(Play(DeathClipLength, c => c.OnPlayerCharacterDieAnimationFinished()));
        }

        IEnumerator Play(float length, Action<PlayerCharacter> animationEvent)
        {
            yield return new WaitForSeconds(length);
            animationEvent(GetComponent<PlayerCharacter>());
        }
    }
}
