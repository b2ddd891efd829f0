/*
 * Scrolls a sprite-font roll of credits, starting startY below the camera, by shift over
 * titresTime. It closes when the tween completes or on any click. Closing restores the menu via
 * scene, which the creator must set, saves the credits flag as false and destroys the object.
 */
using Holoville.HOTween;
using UnityEngine;

public class Credits : MonoBehaviour
{
    public EaseType moveType;
    [HideInInspector]
    public MainMenu scene;

    private exSpriteFont titres;

    public float titresTime = 8;

    public float shift = 1500;

    public float startY = 310f;

    // Use this for initialization
    void Start ()
	{
	    titres = GetComponentInChildren<exSpriteFont>();
        titres.gameObject.transform.position = new Vector3(0, Camera.main.transform.position.y - startY,-10);
        // The true flag makes the move relative, adding shift to the current localPosition.
        HOTween.To(titres.transform, titresTime, new TweenParms().Prop("localPosition", new Vector3(0, shift), true).Ease(moveType).OnComplete(Close));
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
            Close();
    }

    void Close()
    {
        scene.HideCredits();
        Profile.SaveShowCredits(false);
        Destroy(gameObject);
    }
}
