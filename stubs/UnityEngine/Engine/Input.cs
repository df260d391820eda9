// Stand-in for Unity's Input and Touch (Unity engine): the touches of the current frame, set by the host.
namespace UnityEngine
{
    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        private static Touch[] s_Touches = new Touch[0];

        public static int touchCount { get { return s_Touches.Length; } }

        public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }

        public static Touch GetTouch(int index)
        {
            return s_Touches[index];
        }

        /// <summary>The host sets the touches the scripts see this frame (none clears them).</summary>
        public static void SetTouches(params Touch[] touches)
        {
            s_Touches = touches != null ? (Touch[])touches.Clone() : new Touch[0];
        }
    }
}
