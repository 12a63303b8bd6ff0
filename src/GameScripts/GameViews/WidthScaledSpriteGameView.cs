/*
 * Sprite view resized for screens that are not 16:9. The first initialization multiplies the
 * transform's scale by a factor, computed once, that converts its standard width to current screen
 * units. The bounds carry that factor from then on; Width and Height apply it to the extra padding.
 */
using UnityEngine;
using Assets.Scripts.Constants;

namespace Assets.Scripts.GameScripts.GameViews
{
    public class WidthScaledSpriteGameView : SpriteGameView
    {
        private bool _scaleCalculated = false;
        private float _scale = 1;
        /// <summary>
        /// The factor is computed on first access from the bounds at that moment, so later bound
        /// changes never alter it.
        /// </summary>
        public float Scale
        {
            get
            {
                if (!_scaleCalculated)
                {
                    // the calculation can only be performed once all assets are loaded, but just the 1st time called
                    _scaleCalculated = true;
                    CalculateScale();
                }
                return _scale;
            }
        }

        public override float Width { get { return Renderer.bounds.size.x + ExtraWidth * Scale; } }
        public override float Height { get { return Renderer.bounds.size.y + ExtraHeight * Scale; } }

        protected override void FirstTimeInitialize()
        {
            base.FirstTimeInitialize();
            // Runs once, reading Scale before the transform is changed, so the factor reflects the
            // unscaled bounds.
            CorrectScaling();
        }

        private void CorrectScaling()
        {
            transform.localScale = transform.localScale * Scale;
        }

        private void CalculateScale()
        {
            // don't waste computation
            if (Mathf.Approximately(ScaleConstant.CurrentScreenRatio, ScaleConstant.StandardScreenRatio))
            {
                _scale = 1;
            }
            else
            {
                // The converted width divided by the current width. For example, if 2.0 converts
                // to 2.4, the factor is 1.2.
                _scale = ScaleConstant.StandardUnitToCurrentUnit(Renderer.bounds.size.x) / Renderer.bounds.size.x;
            }
        }
    }
}
