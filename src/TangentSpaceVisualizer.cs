/*
 * Draws editor gizmos for each vertex of the attached mesh: green for the normal, red for the
 * tangent and blue for the binormal, each line scale units long. Only OnDrawGizmos calls it, so
 * nothing is drawn at run time.
 */
using UnityEngine;

public class TangentSpaceVisualizer : MonoBehaviour
{

    public float offset = 0.01f;
    public float scale = 0.1f;

    void OnDrawGizmos()
    {
        var filter = GetComponent<MeshFilter>();
        if (filter)
        {
            Mesh mesh = filter.sharedMesh;
            if (mesh)
            {
                ShowTangentSpace(mesh);
            }
        }
    }

    /// <summary>
    /// The normal and tangent arrays are indexed by vertex index, so the mesh needs one of each per
    /// vertex.
    /// </summary>
    void ShowTangentSpace(Mesh mesh)
    {
        var vertices = mesh.vertices;
        var normals = mesh.normals;
        var tangents = mesh.tangents;
        for (int i = 0; i < vertices.Length; i++)
        {
            ShowTangentSpace(
                transform.TransformPoint(vertices[i]),
                transform.TransformDirection(normals[i]),
                transform.TransformDirection(tangents[i]), tangents[i].w
            );
        }
    }

    void ShowTangentSpace(
        Vector3 vertex, Vector3 normal, Vector3 tangent, float binormalSign
    ) {
        // Each line starts offset units out along the normal, which keeps it from sitting flush on
        // the surface.
        vertex += normal * offset;
        Gizmos.color = Color.green;
        Gizmos.DrawLine(vertex, vertex + normal * scale);
        Gizmos.color = Color.red;
        Gizmos.DrawLine(vertex, vertex + tangent * scale);
        // The tangent's w component, usually 1 or -1, flips the cross product so the binormal
        // matches the mesh's handedness.
        Vector3 binormal = Vector3.Cross(normal, tangent) * binormalSign;
        Gizmos.color = Color.blue;
        Gizmos.DrawLine(vertex, vertex + binormal * scale);
    }
}
