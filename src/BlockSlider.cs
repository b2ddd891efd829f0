/*
 * Slides its object back and forth forever between its start and start plus slideOffset.
 * SpeedBased makes speed a rate in units per second rather than a duration, and the editor gizmo
 * shows the path.
 */
using UnityEngine;
using Holoville.HOTween;

public class BlockSlider : MonoBehaviour
{
    public Vector2 slideOffset;

    public EaseType easyType;

    public float speed = 1f;


    void Start()
    {
        HOTween.To(transform, speed, new TweenParms().
                        Prop("localPosition", (Vector3)slideOffset, true).
                         Loops(-1, LoopType.YoyoInverse).
                          Ease(easyType).SpeedBased(true));
    }
	
    void OnDrawGizmos()
    {
        if (Application.isPlaying) return;

        Gizmos.color = Color.magenta;
        Vector3 pos = transform.position + (Vector3)slideOffset;
        Gizmos.DrawLine(transform.position, pos);
        Gizmos.DrawWireCube(pos, new Vector3(50, 20, 30));
    }

    
}
