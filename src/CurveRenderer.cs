/*
 * Samples a Catmull-Rom spline through the control points into _linePoints. This method only fills
 * the list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 关卡之间的路线：经过各控制点的平滑曲线（Catmull-Rom）
/// </summary>
public class CurveRenderer : MonoBehaviour
{
    public List<GameObject> controlPoints;
    // 每两个控制点之间的分段数
    public int segments = 10;

    private readonly List<Vector3> _linePoints = new List<Vector3>();

    public void DrawMapLine()
    {
        _linePoints.Clear();
        int count = controlPoints.Count;
        for (int i = 0; i < count - 1; i++)
        {
            // At either end the missing neighbour is replaced by the end point itself.
            Vector3 p0 = controlPoints[Mathf.Max(i - 1, 0)].transform.position;
            Vector3 p1 = controlPoints[i].transform.position;
            Vector3 p2 = controlPoints[i + 1].transform.position;
            Vector3 p3 = controlPoints[Mathf.Min(i + 2, count - 1)].transform.position;
            for (int s = 0; s < segments; s++)
            {
                // t runs from 0 to (segments-1)/segments. Each span's end point is the next span's
                // start. Example: 3 points and 10 segments give 2×10+1 = 21 points.
                float t = (float)s / segments;
                _linePoints.Add(0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t * t + (3f * p1 - p0 - 3f * p2 + p3) * t * t * t));
            }
        }
        // One control point yields just that point. An empty list yields no points.
        if (count > 0)
        {
            _linePoints.Add(controlPoints[count - 1].transform.position);
        }
    }
}
