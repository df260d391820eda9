/*
 * Draws a circle gizmo of radius m_Radius in the local XZ plane of m_Transform as straight
 * segments m_Theta radians apart. It puts the gizmo matrix and color back afterwards so other
 * gizmo drawing is unaffected.
 */
using UnityEngine;

// 圆形Gizmos
public class Yuan : MonoBehaviour
{
    public Transform m_Transform;
    public float m_Radius = 1f;
    public float m_Theta = 0.1f;
    public Color m_Color = Color.green;

    // Use this for initialization
    void Start()
    {

    }

    void OnDrawGizmos()
    {
        if (m_Transform == null)
        {
            return;
        }

        // A zero or negative step would never advance the angle, so it is raised to 0.0001
        // radians.
        if (m_Theta < 0.0001f)
        {
            m_Theta = 0.0001f;
        }
        // 保存matrix
        Matrix4x4 defaultMatrix = Gizmos.matrix;
        // 使用transform的坐标系
        Gizmos.matrix = m_Transform.localToWorldMatrix;

        // 保存颜色
        Color defaultColor = Gizmos.color;
        // 设置颜色
        Gizmos.color = m_Color;

        // 坐标缓存
        Vector3 pos = Vector3.zero;
        Vector3 newPos = Vector3.zero;
        // 绘制圆

        float deg = 0f;
        // 画圆的思路是用三角函数计算出对应的值 然后画线来代替圆
        while (deg < Mathf.PI * 2)
        {
            // 弧度制
            float x = m_Radius * Mathf.Cos(deg);
            float z = m_Radius * Mathf.Sin(deg);
            Vector3 newPos1 = new Vector3(x, 0f, z);
            // 针对第一个特殊处理
            if (deg == 0)
            {
                // The first point is kept so the closing segment can join back to it. A step of
                // 0.1 gives 63 points and 63 segments in all.
                newPos = newPos1;
            }
            // 画两个坐标点间的线
            else
            {
                Gizmos.DrawLine(pos, newPos1);
            }

            pos = newPos1;
            // 步长
            deg += m_Theta;
        }
        // 闭合圆的最后一段
        Gizmos.DrawLine(newPos, pos);

        // 恢复默认颜色
        Gizmos.color = defaultColor;
        // 恢复默认matrix
        Gizmos.matrix = defaultMatrix;
    }
}
