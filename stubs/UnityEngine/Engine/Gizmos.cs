// Stand-in for UnityEngine.Gizmos (Unity engine): keeps the matrix and colour it is given; drawing does nothing.
namespace UnityEngine
{
    public static class Gizmos
    {
        public static Matrix4x4 matrix = Matrix4x4.identity;
        public static Color color = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }
}
