/*
 * Supplies a lazily found, cached scene instance of a manager whose setup and teardown do nothing.
 */
using UnityEngine;
using Assets.Scripts.GameScripts.GameLogic;

namespace Assets.Scripts.Managers
{
    public class IAPManager : GameLogic
    {
        private static IAPManager _instance;

        /// <summary>
        /// Finds the scene object on first access; returns null when none exists.
        /// </summary>
        public static IAPManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<IAPManager>();
                }
                return _instance;
            }
        }

        protected override void Initialize()
        {
            
        }

        protected override void Deinitialize()
        {

        }
    }
}
