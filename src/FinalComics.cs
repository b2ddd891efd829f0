/*
 * Fades a child sprite in from alpha 0 to white over showTime, at the camera's height. Only after
 * the fade completes does a click save the show-credits flag as true and load MainMenu.
 * MainMenu.Start then plays the credits because of that flag.
 */
using Holoville.HOTween;
using UnityEngine;

public class FinalComics : MonoBehaviour
{
    public float showTime = 1;

    private exSprite sprite;

    private bool canClose = false;

    // Use this for initialization
	void Start ()
    {
	    transform.position = new Vector3(0, Camera.main.transform.position.y, -10);
        sprite = GetComponentInChildren<exSprite>();
        sprite.setAlpha(0);
        HOTween.To(sprite, showTime, new TweenParms().Prop("color", Color.white).OnComplete(Showed));
	}

    void Update()
    {
        if (canClose && Input.GetMouseButtonDown(0))
        {
            Profile.SaveShowCredits(true);
            Loader.LoadScene(Level.instance.loaderPrefab, "MainMenu");
            Destroy(gameObject);
        }

    }

    void Showed()
    {
        canClose = true;
    }
}
