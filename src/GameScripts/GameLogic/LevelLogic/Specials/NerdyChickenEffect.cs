/*
 * Adds a drunk-style camera filter to the main camera when the player character is introduced and
 * destroys it when the character dies.
 */
using System;
using Assets.Scripts.Constants;
using Assets.Scripts.Attributes;
using UnityEngine;
using Assets.Scripts.Managers;

namespace Assets.Scripts.GameScripts.GameLogic.LevelLogic.Specials
{
    public class NerdyChickenEffect : GameLogic
    {
        [GameEvent(GameEvent.OnPlayerCharacterIntroduced)]
        public void Blur()
        {
            // A new filter component is added to the main camera object on each introduction
            // event.
            Camera.main.gameObject.AddComponent<CameraFilterPack_FX_Drunk2>();
        }

        [GameEvent(GameEvent.OnPlayerCharacterDie)]
        public void Unblur()
        {
            // Destroys the filter component found on the main camera, ending the effect on the
            // character's death.
            UnityEngine.Object.Destroy(Camera.main.gameObject.GetComponent<CameraFilterPack_FX_Drunk2>());
        }
    }
}
