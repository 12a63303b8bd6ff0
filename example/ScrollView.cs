/*
 * The engine's part of the menu's character list, which the engine stand-in leaves out: the scroll view moves its content
 * sideways under a touch drag that began on it, and the layout group places its children side by side. The menu canvas
 * is a screen overlay, so a world unit is a screen pixel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public class ScrollViewStandIn : MonoBehaviour
    {
        public Transform Content;
        private bool _dragging;
        private float _lastX;

        private void Update()
        {
            foreach (Touch touch in Input.touches)
            {
                if (touch.phase == TouchPhase.Began)
                {
                    Rect area = ((RectTransform)transform).rect;
                    Vector3 middle = transform.position;
                    _dragging = Mathf.Abs(touch.position.x - middle.x) <= area.width / 2 && Mathf.Abs(touch.position.y - middle.y) <= area.height / 2;
                }
                else if (_dragging && touch.phase == TouchPhase.Moved)
                {
                    Content.Translate(touch.position.x - _lastX, 0, 0);
                }
                else if (touch.phase == TouchPhase.Ended)
                {
                    _dragging = false;
                }
                _lastX = touch.position.x;
            }
        }
    }

    public class HorizontalLayoutStandIn : HorizontalLayoutGroup
    {
        public float Spacing;

        private void LateUpdate()
        {
            float x = 0;
            for (int i = 0; i < transform.childCount; i++)
            {
                var child = (RectTransform)transform.GetChild(i);
                child.localPosition = new Vector3(x, 0, 0);
                x += child.rect.width + Spacing;
            }
        }
    }
}
