/*
 * Gives a level block optional endless motion. On Start, Init builds a back-and-forth tween for a
 * relative position offset and another for a relative Z rotation. Every Update then calls
 * updateBlock, which spins the block at a constant rate only when no rotation tween is set.
 * SetDisabled stops that spin and pauses or resumes both tweens. Subclasses extend Init and
 * updateBlock and call the base versions first.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine.UI;

public class Block : MonoBehaviour {
	public AudioClip sound;

    public EaseType moveType;
    public Vector2 moveOffset;

    public float timeForMove = 1.0f;

    public float rotateSpeed;
    public float rotateAngle;
    public EaseType rotationType;

    public float timeForRotation = 1.0f;

    /// <summary>
    /// These are kept so SetDisabled can pause and resume them; each stays null when its offset or
    /// angle is zero.
    /// </summary>
    Tweener moveTween; 
    Tweener rotateTween;

    bool disabled = false;

    void Start()
    {
        Init();
    }

    void Update()
    {
        updateBlock();
    }

    
    public virtual void Init()
    {
        if (moveOffset != Vector2.zero)
        {
            // Loops(-1) repeats forever, and the true flag adds moveOffset to the starting
            // localPosition, so an offset of (0, 100) moves the block 100 units up and back.
            moveTween = HOTween.To(transform, timeForMove, new TweenParms().
                    Prop("localPosition", (Vector3)moveOffset, true).
                     Loops(-1, LoopType.YoyoInverse).Ease(moveType));
        }

        if (rotateAngle != 0)
        {
            rotateTween = HOTween.To(transform, timeForRotation, new TweenParms().
                    Prop("rotation", new Vector3(0, 0, rotateAngle), true).
                     Loops(-1, LoopType.YoyoInverse).Ease(rotationType));
        }
    }

    public virtual void updateBlock()
    {
        // A nonzero rotateAngle hands rotation to the tween, so free spinning happens only without
        // one; rotateSpeed is in degrees per second.
        if (!disabled && rotateSpeed != 0 && rotateAngle == 0)
        {
            float moveBlockAngle = rotateSpeed * Time.deltaTime;
            transform.Rotate(Vector3.forward, moveBlockAngle, Space.Self);
        }
    }

    public void SetDisabled(bool disabled)
    {
        this.disabled = disabled;

        // The flag is still stored for an inactive object, but its tweens are left as they are.
        if (!gameObject.activeSelf)
        {
            return;
        }
        if (disabled)
        {
            if (moveTween != null)
            {
                moveTween.Pause();
            }
            if(rotateTween != null)
            {
                rotateTween.Pause();
            }
        }
        else
        {
            if (moveTween != null)
            {
                moveTween.Play();
            }
            if (rotateTween != null)
            {
                rotateTween.Play();
            }
        }
    }


    void OnDrawGizmos()
    {
        // This is drawn only outside play mode, while the transform still sits at its start point.
        if (Application.isPlaying) return;

        if (moveOffset != Vector2.zero)
        {
            Gizmos.color = Color.magenta;
            Vector3 pos = transform.position + (Vector3)moveOffset;
            Gizmos.DrawLine(transform.position, pos);
            Gizmos.DrawWireCube(pos, new Vector3(50, 20, 30));
        }
    }

}
