// Stand-in for Unity's ScrollRect (UnityEngine.UI): moves its content by normalized position and raises onValueChanged; no dragging or inertia.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        public RectTransform content;
        public RectTransform viewport;
        public bool horizontal = true;
        public bool vertical = true;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();

        private float m_SeenX;
        private float m_SeenY;

        /// <summary>0 is left/bottom, 1 is right/top; the content is taken as anchored at the top left.</summary>
        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set
            {
                Move(0, value.x);
                Move(1, value.y);
                // The change is reported at once from the setter, whereas Unity's ScrollRect only
                // moves the content here and raises onValueChanged later, from its own LateUpdate.
                Report();
            }
        }

        public float horizontalNormalizedPosition
        {
            get { return Read(0); }
            set { Move(0, value); Report(); }
        }

        public float verticalNormalizedPosition
        {
            get { return Read(1); }
            set { Move(1, value); Report(); }
        }

        private float Hidden(int axis)
        {
            RectTransform view = viewport != null ? viewport : transform as RectTransform;
            if (content == null || view == null)
            {
                return 0f;
            }
            return axis == 0 ? content.rect.width - view.rect.width : content.rect.height - view.rect.height;
        }

        private float Read(int axis)
        {
            float hidden = Hidden(axis);
            if (hidden <= 0f)
            {
                return 0f;
            }
            Vector2 p = content.anchoredPosition;
            return axis == 0 ? -p.x / hidden : 1f - p.y / hidden;
        }

        private void Move(int axis, float normalized)
        {
            float hidden = Hidden(axis);
            if (hidden <= 0f)
            {
                return;
            }
            Vector2 p = content.anchoredPosition;
            if (axis == 0)
            {
                p.x = -normalized * hidden;
            }
            else
            {
                p.y = (1f - normalized) * hidden;
            }
            content.anchoredPosition = p;
        }

        /// <summary>Raises onValueChanged once when the content has moved since it was last seen.</summary>
        private void Report()
        {
            if (content == null)
            {
                return;
            }
            Vector2 p = content.anchoredPosition;
            if (p.x == m_SeenX && p.y == m_SeenY)
            {
                return;
            }
            m_SeenX = p.x;
            m_SeenY = p.y;
            onValueChanged.Invoke(normalizedPosition);
        }

        /// <summary>
        /// Unity's LateUpdate also reports when the content or viewport bounds change, but this one
        /// reacts only to a moved anchoredPosition.
        /// </summary>
        protected virtual void LateUpdate()
        {
            Report();
        }
    }
}
