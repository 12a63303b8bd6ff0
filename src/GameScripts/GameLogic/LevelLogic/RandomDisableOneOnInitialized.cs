/*
 * On enable, a parent instance picks one of its listed objects by weighted random draw and
 * deactivates it while activating the rest. It then passes the chosen name to its child
 * RandomEnableOneOnInitialized components, which activate their own object of the same name.
 * Non-parent instances only react when DisableObjectByName is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.GameScripts.GameLogic.LevelLogic;
using Assets.Scripts.Managers;
using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.LevelLogic
{
    public class RandomDisableOneOnInitialized : MonoBehaviour
    {
        /// <summary>
        /// Only a parent makes the random draw; non-parents wait to be told which name to use.
        /// </summary>
        public bool IsParent = true;

        public List<GameObject> RandomChoosenGameObjects;

        /// <summary>
        /// Weights matched by index to RandomChoosenGameObjects; it must have at least as many
        /// entries as that list.
        /// </summary>
        public List<float> Chances;

        public List<RandomEnableOneOnInitialized> Children;

        /// <summary>
        /// Replaces both lists with empty ones; a later draw then chooses nothing.
        /// </summary>
        public void ResetGameObjects()
        {
            this.RandomChoosenGameObjects = new List<GameObject>();
            this.Chances = new List<float>();
        }

        /// <summary>
        /// The inverse of the random draw: it turns every object back on, then turns off the one
        /// named n, if any. Children receive the name through EnableObjectByName, so they activate
        /// their match instead.
        /// </summary>
        public void DisableObjectByName(string n)
        {
            if (this.RandomChoosenGameObjects != null)
            {
                // All objects are switched on first, so the named one ends up as the only inactive
                // one.
                this.RandomChoosenGameObjects.ForEach(o => o.SetActive(true));
                var v = this.RandomChoosenGameObjects.FirstOrDefault(o => o.name == n);
                if (v != null)
                {
                    v.SetActive(false);
                }
            }

            if (this.Children != null)
            {
                foreach (var c in this.Children)
                {
                    c.EnableObjectByName(n);
                }
            }
        }

        private void OnEnable()
        {
            // Enables outside a running level are ignored, so objects keep their current active
            // states.
            if (!GameplayLevelManager.Instance.LevelInProcess)
            {
                return;
            }
            
            if (this.IsParent)
            {
                float current = 0;
                // Draws from 0 to 1; a draw of exactly 0 fails every "greater than" test and
                // chooses nothing.
                var randomChance = UnityEngine.Random.value;
                var nameChoosen = string.Empty;
                this.RandomChoosenGameObjects.ForEach(o => o.SetActive(true));

                for (var i = 0; i < this.RandomChoosenGameObjects.Count; i++)
                {
                    // Each object owns the interval (current, current + chance]. With chances 0.2,
                    // 0.5 and 0.3 and a draw of 0.6, the first interval (0, 0.2] misses and the
                    // second (0.2, 0.7] hits, so the second object is disabled.
                    if (randomChance > current && randomChance <= current + this.Chances[i])
                    {
                        nameChoosen = this.RandomChoosenGameObjects[i].name;
                        this.RandomChoosenGameObjects[i].SetActive(false);
                        break;
                    }

                    // If the weights sum to less than the draw, no interval matches and every
                    // object stays active.
                    current += this.Chances[i];
                }

                // Children receive an empty name when nothing was chosen; they then deactivate all
                // their objects unless one is named empty.
                if (this.Children != null)
                {
                    foreach (var c in this.Children)
                    {
                        c.EnableObjectByName(nameChoosen);
                    }
                }
            }
        }
    }
}
