/*
 * Waits a set delay after the level starts, then shows three tutorial images together, blinks them
 * six times at 0.3 s steps and finally hides them all.
 */
using UnityEngine;
using Assets.Scripts.Attributes;
using System.Collections;
using Assets.Scripts.Constants;
using UnityEngine.UI;
using Assets.Scripts.Constants.LayerConstants;

namespace Assets.Scripts.GameScripts.GameLogic.LevelLogic
{
    public class TutorialImage : GameLogic
    {
        public float Delay;
        public Image Image1;
        public Image Image2;
        public Image Image3;

        [GameEvent(GameEvent.OnGamePlayLevelStarted)]
        public void OnGamePlayLevelStarted()
        {
            this.StartCoroutine(this.BlinkImage());
        }

        private IEnumerator BlinkImage()
        {
            // Delay is in seconds, and the images keep their current state until it passes.
            yield return new WaitForSeconds(this.Delay);
            this.Image1.enabled = true;
            this.Image2.enabled = true;
            this.Image3.enabled = true;
            // Six toggles from all-on give off, on, off, on, off, on over 1.8 s. The lines after
            // the loop then force all three off.
            var blinkTime = 6;
            while (blinkTime > 0)
            {
                blinkTime--;
                yield return new WaitForSeconds(0.3f);
                this.Image1.enabled = !this.Image1.enabled;
                this.Image2.enabled = !this.Image2.enabled;
                this.Image3.enabled = !this.Image3.enabled;
            }
            this.Image1.enabled = false;
            this.Image2.enabled = false;
            this.Image3.enabled = false;
        }

        protected override void Initialize()
        {
        }

        protected override void Deinitialize()
        {
        }
    }
}
