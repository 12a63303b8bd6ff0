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

                PrefabFactory ld = this.gameObject.AddComponent<PrefabFactory>();
                ld.PrefabGameObject = LandingDust;
                ld.PoolAmount = 3;
                // The prefab and the pool size are set before PreLoadPool is called on the
                // factory.
                ld.PreLoadPool();
                ParticleCache.Add(CharacterParticleEffect.LandingDust, ld);
            }


            if (MovingDust != null)
            {
                PrefabFactory ld = this.gameObject.AddComponent<PrefabFactory>();
                ld.PrefabGameObject = MovingDust;
                // MovingDust gets a pool of 10, while every other effect gets 3.
                ld.PoolAmount = 10;
                ld.PreLoadPool();
                ParticleCache.Add(CharacterParticleEffect.MovingDust, ld);
            }

            if (BurnParticle != null)
            {
                PrefabFactory ld = this.gameObject.AddComponent<PrefabFactory>();
                ld.PrefabGameObject = BurnParticle;
                ld.PoolAmount = 3;
                ld.PreLoadPool();
                ParticleCache.Add(CharacterParticleEffect.BurnParticle, ld);
            }

            if (ElectricShock != null)
            {
                PrefabFactory ld = this.gameObject.AddComponent<PrefabFactory>();
                ld.PrefabGameObject = ElectricShock;
                ld.PoolAmount = 3;
                ld.PreLoadPool();
                ParticleCache.Add(CharacterParticleEffect.ElectricShock, ld);
            }

            if (Freeze != null)
            {
                PrefabFactory ld = this.gameObject.AddComponent<PrefabFactory>();
                ld.PrefabGameObject = Freeze;
                ld.PoolAmount = 3;
                ld.PreLoadPool();
                ParticleCache.Add(CharacterParticleEffect.Freeze, ld);
            }
            // Each remaining block repeats the same pattern with its own prefab field and enum
            // key, so a new effect needs a field, an enum member and a block like these.
            if (GenericHit != null)
            {
                PrefabFactory ld = this.gameObject.AddComponent<PrefabFactory>();
                ld.PrefabGameObject = GenericHit;
                ld.PoolAmount = 3;
                ld.PreLoadPool();
                ParticleCache.Add(CharacterParticleEffect.GenericHit, ld);
            }
            if (MovingWind != null)
            {
                PrefabFactory ld = this.gameObject.AddComponent<PrefabFactory>();
                ld.PrefabGameObject = MovingWind;
                ld.PoolAmount = 3;
                ld.PreLoadPool();
                ParticleCache.Add(CharacterParticleEffect.MovingWind, ld);
            }
            if (Speedy != null)
            {
                PrefabFactory ld = this.gameObject.AddComponent<PrefabFactory>();
                ld.PrefabGameObject = Speedy;
                ld.PoolAmount = 3;
                ld.PreLoadPool();
                ParticleCache.Add(CharacterParticleEffect.Speedy, ld);
            }
            if (OnFire != null)
            {
                PrefabFactory ld = this.gameObject.AddComponent<PrefabFactory>();
                ld.PrefabGameObject = OnFire;
                ld.PoolAmount = 3;
                ld.PreLoadPool();
                ParticleCache.Add(CharacterParticleEffect.OnFire, ld);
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
