/*
 * An effect that, when activated, loads the scene at build index 0 through Unity's SceneManager
 * and then ends its coroutine at once.
 */
using System;
using System.Collections;
using Assets.Scripts.Constants;
using Assets.Scripts.GameScripts.GameLogic.LevelLogic;
using Assets.Scripts.Managers;
using Assets.Scripts.Utility;
using Assets.Scripts.Utility.GameValue;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

namespace Assets.Scripts.GameScripts.GameLogic.Effect.Effect
{
    /// <summary>
    /// An effect that loads a level
    /// </summary>
    public class LoadLevel : Effect
    {
        protected override void Initialize()
        {
            
        }

        protected override IEnumerator ActivateEffectHook()
        {
            // The index is fixed and no field chooses the scene, so every activation loads the
            // same one.
            SceneManager.LoadScene(0);
            yield break;
        }
    }
}
