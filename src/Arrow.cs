/*
 * Each frame it aims the launcher from the selected insect toward the pointer while that insect
 * can be selected. A press then fires it at fireSpeed along that aim, or, once it cannot be
 * selected, spends a pook to boost it. Presses are ignored while the level is disabled or stopFire
 * is set, and the countdown in stopClickTimer clears stopFire when it reaches zero.
 */
using UnityEngine;

/// <summary>
/// Launcher: stands at the selected parked insect pointing at the pointer. A press fires that
/// insect, or boosts it while it flies.
/// </summary>
public class Arrow : MonoBehaviour
{
    public bool stopFire;
    public float stopClickTimer;
    public float fireSpeed;
    public float distanceToGravity;

    void Update()
    {
        if (stopClickTimer > 0)
        {
            stopClickTimer -= Time.deltaTime;
            if (stopClickTimer <= 0)
            {
                stopClickTimer = 0;
                stopFire = false;
            }
        }

        Level level = Level.instance;
        Tarakan t = level.selectedTarakan;
        Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        point.z = 0;
        if (t == null)
        {
            return;
        }

        Vector3 dir = point - t.transform.position;
        dir.z = 0;
        if (t.CanSelected())
        {
            transform.position = t.transform.position;
            transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg);
        }

        if (!Input.GetMouseButtonDown(0) || level.disable || stopFire)
        {
            return;
        }

        // A press on an insect selects or crushes it there, not here.
        foreach (Tarakan other in level.tarakans)
        {
            if (other.ContainPos(point - other.transform.position))
            {
                return;
            }
        }

        if (t.CanSelected())
        {
            float len = dir.magnitude;
            Rigidbody rb = t.GetComponent<Rigidbody>();
            rb.isKinematic = false;
            // The length check avoids dividing by zero with the pointer on the insect; dir (3,4)
            // gives length 5 and velocity (0.6,0.8) times fireSpeed.
            rb.velocity = len > 0 ? dir / len * fireSpeed : Vector3.zero;
            t.OnFired(distanceToGravity);
        }
        else if (level.GetPooks() != 0)
        {
            // A count of -1 means unlimited, so no pook is taken; a count of 0 skipped this
            // branch.
            if (level.GetPooks() != -1)
            {
                level.OnTakePooks(t.transform.position, -1);
            }
            t.ActivatePook();
        }
    }
}
