/*
 * Spins its object around its local Z axis at rotateSpeed degrees per second, and in the editor
 * draws a circle sized from its collider bounds.
 */
using UnityEngine;
using Holoville.HOTween;

public class BlockRotator : MonoBehaviour 
{
    public float rotateSpeed = 1f;

    void Update()
    {
        float moveBlockAngle = rotateSpeed * Time.deltaTime;
        transform.Rotate(Vector3.forward, moveBlockAngle, Space.Self);
    }

    void OnDrawGizmos()
    {
        if (Application.isPlaying) return;
        
        Gizmos.color = Color.magenta;
        Gizmos.DrawWireSphere(transform.position, GetComponent<Collider>().bounds.max.x);
    }

    
}
