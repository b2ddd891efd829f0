using UnityEngine;

/// <summary>
/// Taken once by an insect: adds its score at its place and hides.
/// </summary>
public class Prize : MonoBehaviour
{
    public bool realize;
    public AudioClip sound;
    public int score;
    public bool isLast;

    void OnCollisionEnter(Collision collision)
    {
        if (realize || collision.gameObject.tag != "Tarakan")
        {
            return;
        }

        realize = true;
        Level.instance.AddScore(score, transform.position);
        if (isLast)
        {
            Level.instance.stats.getLastPrize = true;
        }
        gameObject.SetActive(false);
    }
}
