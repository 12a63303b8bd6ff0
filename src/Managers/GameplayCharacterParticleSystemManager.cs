/*
 * Pre-spawns pools of the player character's particle effects and keeps them in a dictionary keyed
 * by effect type. CacheParticles must run before any lookup, since ParticleCache is null until
 * then. It adds one PrefabFactory component per assigned prefab, sets that factory's pool size and
 * preloads it. A prefab left unassigned gets no factory and no dictionary key, so a lookup for
 * that effect finds nothing.
 */
using Assets.Scripts.Attributes;
using Assets.Scripts.Constants;
using Assets.Scripts.GameScripts.GameLogic;
using Assets.Scripts.GameScripts.GameLogic.Utility;
using Assets.Scripts.MonoScripts;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Managers
{
    public class GameplayCharacterParticleSystemManager : GameLogic
    {
        /// <summary>
        /// Filled only by CacheParticles; each effect maps to the PrefabFactory that holds its
        /// pooled copies.
        /// </summary>
        public Dictionary<CharacterParticleEffect, PrefabFactory> ParticleCache;

        public GameObject LandingDust;

        public GameObject MovingDust;

        public GameObject BurnParticle;

        public GameObject ElectricShock;

        public GameObject Freeze;

        public GameObject GenericHit;

        public GameObject MovingWind;

        public GameObject Speedy;

        public GameObject OnFire;

        private static GameplayCharacterParticleSystemManager _instance;

        public static GameplayCharacterParticleSystemManager Instance
        {
            get
            {
                if (_instance == null)
                    _instance = GameObject.FindObjectOfType<GameplayCharacterParticleSystemManager>();

                return _instance;
            }
        }

        public void CacheParticles()
        {
            // Each call makes a new dictionary and adds new PrefabFactory components to this
            // GameObject, so a second call leaves the first factories attached but no longer in
            // the dictionary.
            ParticleCache = new Dictionary<CharacterParticleEffect, PrefabFactory>();

            // A null prefab is skipped, which leaves LandingDust out of the dictionary.
            if (LandingDust != null)
            {

                PrefabFactory factory = this.gameObject.AddComponent<PrefabFactory>();
                factory.PrefabGameObject = LandingDust;
                factory.PoolAmount = 3;
                // The prefab and the pool size are set before PreLoadPool is called on the
                // factory.
                factory.PreLoadPool();
                ParticleCache.Add(CharacterParticleEffect.LandingDust, factory);
            }


            if (MovingDust != null)
            {
                PrefabFactory factory = this.gameObject.AddComponent<PrefabFactory>();
                factory.PrefabGameObject = MovingDust;
                // MovingDust gets a pool of 10, while every other effect gets 3.
                factory.PoolAmount = 10;
                factory.PreLoadPool();
                ParticleCache.Add(CharacterParticleEffect.MovingDust, factory);
            }

            if (BurnParticle != null)
            {
                PrefabFactory factory = this.gameObject.AddComponent<PrefabFactory>();
                factory.PrefabGameObject = BurnParticle;
                factory.PoolAmount = 3;
                factory.PreLoadPool();
                ParticleCache.Add(CharacterParticleEffect.BurnParticle, factory);
            }

            if (ElectricShock != null)
            {
                PrefabFactory factory = this.gameObject.AddComponent<PrefabFactory>();
                factory.PrefabGameObject = ElectricShock;
                factory.PoolAmount = 3;
                factory.PreLoadPool();
                ParticleCache.Add(CharacterParticleEffect.ElectricShock, factory);
            }

            if (Freeze != null)
            {
                PrefabFactory factory = this.gameObject.AddComponent<PrefabFactory>();
                factory.PrefabGameObject = Freeze;
                factory.PoolAmount = 3;
                factory.PreLoadPool();
                ParticleCache.Add(CharacterParticleEffect.Freeze, factory);
            }
            // Each remaining block repeats the same pattern with its own prefab field and enum
            // key, so a new effect needs a field, an enum member and a block like these.
            if (GenericHit != null)
            {
                PrefabFactory factory = this.gameObject.AddComponent<PrefabFactory>();
                factory.PrefabGameObject = GenericHit;
                factory.PoolAmount = 3;
                factory.PreLoadPool();
                ParticleCache.Add(CharacterParticleEffect.GenericHit, factory);
            }
            if (MovingWind != null)
            {
                PrefabFactory factory = this.gameObject.AddComponent<PrefabFactory>();
                factory.PrefabGameObject = MovingWind;
                factory.PoolAmount = 3;
                factory.PreLoadPool();
                ParticleCache.Add(CharacterParticleEffect.MovingWind, factory);
            }
            if (Speedy != null)
            {
                PrefabFactory factory = this.gameObject.AddComponent<PrefabFactory>();
                factory.PrefabGameObject = Speedy;
                factory.PoolAmount = 3;
                factory.PreLoadPool();
                ParticleCache.Add(CharacterParticleEffect.Speedy, factory);
            }
            if (OnFire != null)
            {
                PrefabFactory factory = this.gameObject.AddComponent<PrefabFactory>();
                factory.PrefabGameObject = OnFire;
                factory.PoolAmount = 3;
                factory.PreLoadPool();
                ParticleCache.Add(CharacterParticleEffect.OnFire, factory);
            }

        }

        /// <summary>
        /// Initialize and Deinitialize do nothing, so the pools are built only when something calls
        /// CacheParticles.
        /// </summary>
        protected override void Initialize()
        {

        }

        protected override void Deinitialize()
        {

        }

        /// <summary>
        /// Members start at 1, so default(CharacterParticleEffect), which is 0, names no effect.
        /// </summary>
        public enum CharacterParticleEffect
        {
            LandingDust = 1,
            MovingDust = 2,
            BurnParticle = 3,
            ElectricShock = 4,
            Freeze = 5,
            GenericHit = 6,
            MovingWind = 7,
            Speedy = 8,
            OnFire = 9,
        }
    }
}
