/*
 * Writes an estimated frame rate, one divided by the last frame's duration, to a text label each
 * frame. A 0.0167-second frame shows 60. Awake destroys the object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.GameScripts.GameLogic.Utility
{
    public class DebugFPSLog : MonoBehaviour
    {
        public Text FSPLogText;

        void Awake()
        {
            Destroy(gameObject);
        }

        void Update()
        {
            FSPLogText.text = "FPS: " + (1.0f / Time.deltaTime).ToString("#");
        }
    }
}
