/*
 * Holds the game's AudioSource as a single instance that lives across scenes and lets callers
 * mute, unmute and query it. FirstTimeInitialize fetches the required AudioSource component, and
 * Initialize then mutes it, so sound starts off until ToogleSoundOnOff flips the mute flag.
 */
using Assets.Scripts.Constants;
using Assets.Scripts.GameScripts.GameLogic;
using Assets.Scripts.MonoScripts;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Managers
{

    /// <summary>
    /// RequireComponent makes sure the GetComponent call in FirstTimeInitialize finds an
    /// AudioSource.
    /// </summary>
    [RequireComponent(typeof(AudioSource))]
    public class AudioManager : GameLogic
    {

        public List<AudioClip> CharacterSoundEffects;
        public List<AudioClip> UISoundEffects;

        private static AudioManager _instance;

        public static AudioManager Instance
        {
            get
            {
                if (_instance == null)
                    _instance = GameObject.FindObjectOfType<AudioManager>();

                return _instance;
            }
        }

        public AudioSource AudioSource;

        public void ToogleSoundOnOff()
        {
            AudioSource.mute = !AudioSource.mute;
        }

        public bool IsMuted()
        {
            return AudioSource.mute;
        }


        public bool MusicOn()
        {
            return false;
        }

        protected override void FirstTimeInitialize()
        {
            base.FirstTimeInitialize();

            GameObject.DontDestroyOnLoad(this.gameObject);

            AudioSource = GetComponent<AudioSource>();
        }

        protected override void Initialize()
        {
            // Relies on AudioSource having been set by FirstTimeInitialize, and every Initialize
            // call mutes again, dropping any earlier toggle.
            AudioSource.mute = true;
        }

        protected override void Deinitialize()
        {

        }

    }
}
