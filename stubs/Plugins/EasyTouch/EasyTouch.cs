// Stand-in for EasyTouch (HedgehogTeam.EasyTouch): touch and swipe events, raised by the host's typed touches.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        public int fingerIndex;
        public Vector2 position;
    }

    /// <summary>
    /// Static gesture events as in EasyTouch. The host raises them: RaiseTouchStart for a touch, RaiseSwipe for a
    /// horizontal swipe; a swipe spread over several frames is played by a hidden EasyTouch component.
    /// </summary>
    public class EasyTouch : MonoBehaviour
    {
        public delegate void TouchStartHandler(Gesture gesture);
        public delegate void SwipeStartHandler(Gesture gesture);
        public delegate void SwipeHandler(Gesture gesture);

        public static event TouchStartHandler On_TouchStart;
        public static event SwipeStartHandler On_SwipeStart;
        public static event SwipeHandler On_Swipe;

        private static EasyTouch s_Runner;
        private Vector2 m_Position;
        private float m_StepX;
        private int m_StepsLeft;

        /// <summary>Finger 0 touches the screen at a pixel position.</summary>
        public static void RaiseTouchStart(Vector2 position)
        {
            if (On_TouchStart != null)
            {
                On_TouchStart(new Gesture { fingerIndex = 0, position = position });
            }
        }

        /// <summary>
        /// Finger 0 swipes from start by dx pixels: On_SwipeStart at start, then On_Swipe as the finger moves. With
        /// frames 1 it ends at once; with more, one On_Swipe per following engine frame, dx/frames apart.
        /// </summary>
        public static void RaiseSwipe(Vector2 start, float dx, int frames = 1)
        {
            if (On_SwipeStart != null)
            {
                On_SwipeStart(new Gesture { fingerIndex = 0, position = start });
            }
            if (frames <= 1)
            {
                RaiseSwipeAt(start + new Vector2(dx, 0f));
                return;
            }
            if (s_Runner == null)
            {
                GameObject go = new GameObject("EasyTouch");
                DontDestroyOnLoad(go);
                s_Runner = go.AddComponent<EasyTouch>();
            }
            s_Runner.m_Position = start;
            s_Runner.m_StepX = dx / frames;
            s_Runner.m_StepsLeft = frames;
        }

        private static void RaiseSwipeAt(Vector2 position)
        {
            if (On_Swipe != null)
            {
                On_Swipe(new Gesture { fingerIndex = 0, position = position });
            }
        }

        private void Update()
        {
            if (m_StepsLeft > 0)
            {
                m_StepsLeft--;
                m_Position.x += m_StepX;
                RaiseSwipeAt(m_Position);
            }
        }
    }
}
