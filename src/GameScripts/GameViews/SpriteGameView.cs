/*
 * A GameView that requires a SpriteRenderer and takes its size from that renderer.
 */
using UnityEngine;

namespace Assets.Scripts.GameScripts.GameViews
{
    [RequireComponent(typeof(SpriteRenderer))]
    public class SpriteGameView : GameView
    {
    }
}
