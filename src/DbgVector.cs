using UnityEngine;

/// <summary>
/// Debug marker: draws vector from its position as a gizmo line in debug builds.
/// </summary>
public class DbgVector : MonoBehaviour
{
    public Vector3 vector;

    void OnDrawGizmos()
    {
        if (Debug.isDebugBuild)
        {
            Gizmos.DrawLine(transform.position, transform.position + vector);
        }
    }
}
