/*
 * Despawns every object that enters this object's 2D trigger while a gameplay level is running.
 */
using Assets.Scripts.Managers;
using Assets.Scripts.Utility;
using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.LevelLogic
{
    public class LevelPrefabCollector : GameLogic
    {
        protected override void Initialize()
        {

        }

        protected override void Deinitialize()
        {
        }

        protected void OnTriggerEnter2D(Collider2D coll)
        {
            // Outside a running level, contacts are ignored and the object is left in place.
            if (!GameplayLevelManager.Instance.LevelInProcess)
            {
                return;
            }

            coll.gameObject.DespawnGameObject();
        }
    }
}
