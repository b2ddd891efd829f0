using UnityEngine;

/// <summary>
/// Turns the insect's sprite: a slow spin while parked, front while selected, along the flight
/// while flying, counting the loops of the flight direction since the last collision.
/// </summary>
public class StuntController : MonoBehaviour
{
    public enum STATE { SPIN, LOOK, FLY, DEAD, CRUSH }

    public Rigidbody rigid;
    public float spinSpeed = 30f;

    private Tarakan tarakan;
    private STATE state;
    private float lastAngle;
    private float turned;

    public void Init(Tarakan t)
    {
        tarakan = t;
        rigid = t.GetComponent<Rigidbody>();
        state = STATE.SPIN;
    }

    public STATE GetState()
    {
        return state;
    }

    public void SetState(STATE s)
    {
        state = s;
    }

    public void Fire()
    {
        state = STATE.FLY;
        ResetLoops();
    }

    public void OnDead()
    {
        state = STATE.DEAD;
    }

    public void OnCrush()
    {
        state = STATE.CRUSH;
    }

    public void OnCollided(Collision collision)
    {
        ResetLoops();
    }

    void ResetLoops()
    {
        turned = 0;
        lastAngle = FlightAngle();
    }

    float FlightAngle()
    {
        return Mathf.Atan2(rigid.velocity.y, rigid.velocity.x) * Mathf.Rad2Deg;
    }

    void Update()
    {
        if (state == STATE.SPIN)
        {
            transform.Rotate(Vector3.forward, spinSpeed * Time.deltaTime, Space.Self);
        }
        else if (state == STATE.LOOK)
        {
            transform.rotation = Quaternion.identity;
        }
        else if (state == STATE.FLY && rigid.velocity.sqrMagnitude > 0)
        {
            float angle = FlightAngle();
            transform.rotation = Quaternion.Euler(0, 0, angle);

            // Unwrapped turn of the direction; each 360 degrees either way is one loop.
            float delta = angle - lastAngle;
            if (delta > 180)
            {
                delta -= 360;
            }
            else if (delta < -180)
            {
                delta += 360;
            }
            lastAngle = angle;
            turned += delta;
            if (turned >= 360 || turned <= -360)
            {
                turned += turned > 0 ? -360 : 360;
                tarakan.kulbit++;
            }
        }
    }
}
