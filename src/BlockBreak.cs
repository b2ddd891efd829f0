/*
 * Makes a breakable block. The first hit from an object tagged Tarakan starts a timeDestroy
 * countdown, during which the parent shakes around its start position. When the countdown ends, a
 * particle object spawns, the parent returns to its start and is deactivated, and the break sound
 * plays.
 */
using UnityEngine;

public class BlockBreak : Block
{
    public GameObject destroyPS;

    public float radiusDestroy = 10f;
    public float timeDestroy = 0.7f;
    public AudioClip soundBreak = null;

    float timer = 0f;
    Vector3 initPos;
    Transform parent;

    public override void Init()
    {
        base.Init();
        parent = gameObject.transform.parent;
        // A parent transform is required; its position at Init is the rest point for both the
        // shaking and the reset.
        initPos = parent.position;
    }

    void OnCollisionEnter(Collision collision)
    {
        // Hits during a running countdown are ignored.
        if (timer == 0f)
        {
            if (collision.gameObject.tag == "Tarakan")
            {
                timer = timeDestroy;
            }
        }
    }

    public override void updateBlock()
    {
        base.updateBlock();
        if (timer > 0f)
        {
            timer -= Time.deltaTime;
            if (timer <= 0)
            {
                timer = 0f;
                GameObject.Instantiate(destroyPS, parent.position, Quaternion.identity);
                parent.position = initPos;
                parent.gameObject.SetActive(false);

                if(soundBreak != null)
                {
                    SoundManager.GetInstance().PlayOneShot(soundBreak);
                }

            }
            else
            {
                // Offsets are drawn from 0 to radiusDestroy, so the shake only goes right of and
                // above the start.
                parent.position = new Vector3(initPos.x + Random.Range(0f, radiusDestroy), initPos.y + Random.Range(0f, radiusDestroy), initPos.z);
            }
        }
    }
}
