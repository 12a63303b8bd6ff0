/*
 * Despawns its own game object on its first 2D trigger contact. The flag blocks repeat despawns
 * from further contacts and is cleared on every enable, so a re-enabled object can despawn again.
 */
using Assets.Scripts.Utility;
using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.LevelLogic
{
    [RequireComponent(typeof(Rigidbody2D))]
    [RequireComponent(typeof(Collider2D))]
    public class DespawnOnEnterTrigger : MonoBehaviour
    {
        bool _despawnd;

        void OnEnable()
        {
            _despawnd = false;
        }

        void OnTriggerEnter2D(Collider2D other)
        {
            if (_despawnd)
                return;

            _despawnd = true;

            gameObject.DespawnGameObject();
        }
    }
}
