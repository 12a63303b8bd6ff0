/*
 * Keeps a count for every GlobalEventType value, each starting at 0 on first initialization, and
 * answers lookups of those counts.
 */
using UnityEngine;
using Assets.Scripts.GameScripts.GameLogic;
using Assets.Scripts.Constants;
using System.Collections.Generic;
using System;
using System.Linq;


namespace Assets.Scripts.Managers
{
    public partial class GlobalEventManager : GameLogic
    {
        public static GlobalEventManager Instance;

        public static Dictionary<GlobalEventType, int> GlobalEventsCount;

        /// <summary>
        /// Fills an entry for every enum value, stores the scene instance and keeps its GameObject
        /// alive across scene loads.
        /// </summary>
        protected override void FirstTimeInitialize()
        {
            base.FirstTimeInitialize();
            GlobalEventsCount = new Dictionary<GlobalEventType, int>();
            foreach (GlobalEventType type in Enum.GetValues(typeof(GlobalEventType)).Cast<GlobalEventType>().ToList())
            {
                GlobalEventsCount.Add(type, 0);
            }
            Instance = FindObjectOfType<GlobalEventManager>();
            DontDestroyOnLoad(this.gameObject);
        }

        protected override void Initialize()
        {

        }

        protected override void Deinitialize()
        {

        }

        public int GlobalEventCount(GlobalEventType globalEvent)
        {
            // Needs FirstTimeInitialize to have built the dictionary first.
            return GlobalEventsCount[globalEvent];
        }

    }
}
