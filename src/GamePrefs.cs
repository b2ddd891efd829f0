/*
 * Holds one scene's tuning values and sounds. Awake stores the component in the static instance,
 * which is how other scripts read these values. The last GamePrefs to wake wins, and reads before
 * any Awake find null. BugDynamics and FloatRange are serializable groups of fields.
 */
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// Game settings of a scene; Awake makes this the instance the scripts read. Distances are pixels.
/// </summary>
public class GamePrefs : MonoBehaviour
{
    [System.Serializable]
    public class BugDynamics
    {
        public int blockClick = 3;
        public float forceToBlockClick = 50f;
    }

    [System.Serializable]
    public class FloatRange
    {
        public float min = 0.9f;
        public float max = 1.1f;

        public float RangeRandom()
        {
            // Unity's float Random.Range includes both ends, so the defaults give a value from 0.9
            // to 1.1.
            return Random.Range(min, max);
        }
    }

    public static GamePrefs instance;

    /// <summary>
    /// Level.PlayNextLevel shows the final comics, rather than loading the next scene, from this
    /// level number onward.
    /// </summary>
    public int countLevels = 32;
    public bool DEBUG = false;

    public AudioClip gotInfSound;
    public Color infPookColor = new Color(1, 0.8f, 0.3f, 1);

    public BugDynamics bugDynamics = new BugDynamics();
    public float minForceToAddPook = 200f;
    public float MAX_ANGLE_TO_DIRECT_FORCE = 45f;
    public float maxSpeedToPookImpulse = 300f;
    public float pookForce = 400f;
    public FloatRange tarakanSoundFXPitchRange = new FloatRange();

    public AudioClip crushSound;
    public int crushScore = 50;
    public float crushTime = 0.5f;
    public EaseType crushEase = EaseType.EaseInQuad;

    /// <summary>
    /// Level.OnCollideBlock adds this amount at the insect's position for each block collision.
    /// </summary>
    public int blockScore = 10;

    void Awake()
    {
        instance = this;
    }
}
