/*
 * Base view over a required Renderer: it reports its world-space width and height as the
 * renderer's bounds plus configurable extra padding.
 */
using UnityEngine;

namespace Assets.Scripts.GameScripts.GameViews
{
    [AddComponentMenu("GameView/GameView")]
    [RequireComponent(typeof(Renderer))]
    public class GameView : GameScript
    {
        private Renderer _render;

        /// <summary>
        /// Looked up on first access and then cached.
        /// </summary>
        public Renderer Renderer
        {
            get
            {
                if (_render == null)
                {
                    _render = GetComponent<Renderer>();
                }

                return _render;
            }
        }

        public float ExtraWidth;
        public float ExtraHeight;

        /// <summary>
        /// For example, bounds 2.0 wide with ExtraWidth 0.5 give 2.5.
        /// </summary>
        public virtual float Width { get { return Renderer.bounds.size.x + ExtraWidth; } }
        public virtual float Height { get { return Renderer.bounds.size.y + ExtraHeight; } }

        protected override void Initialize()
        {
        }

        protected override void Deinitialize()
        {
        }
    }
}
