/*
 * Shows a count as an icon plus "x" and a number, with -1 drawn as an infinity sign. Each change
 * pops all three sprites to a larger scale for a rise or a smaller scale for a drop, then tweens
 * them back to the scales recorded in Start. Set relies on those recorded scales, so Start must
 * run before the first Set.
 */
using Holoville.HOTween;
using UnityEngine;

public class PookCounter : MonoBehaviour {

    public exSprite icon;
    public exSpriteFont number;

    public exSpriteBase infinitySign;

    public bool hideOnZero = true;

    public float decraseScaleFactor = .5f;
    public float incraseScaleFactor = 1.5f;

    public float scaleTime = 1f;

    public EaseType easeType;

    private Vector2 initScale;
    private Vector2 initScaleSprite;
	// Use this for initialization
    void Start()
	{

	    initScale = number.scale;
	    initScaleSprite = icon.scale;
        initInfSignScale = infinitySign.scale;
	    // With hideOnZero, starting at 0 hides everything. Otherwise only the number is hidden: no
	    // count is shown yet, so this Set(0) is not skipped as a repeat.
	    oldCounter = int.MinValue;
	    Set(0);
	}

    private Vector2 initInfSignScale;
    private int oldCounter;

    public void Set(int counter)
	{
	    // The text is updated even when the call returns early below.
	    number.text = "x" + counter;

	    // With hideOnZero, 0 hides everything and records oldCounter without any animation.
	    if (counter == 0 && hideOnZero)
	    {
            oldCounter = 0;
	        icon.enabled = false;
	        number.enabled = false;
            infinitySign.enabled = false;
	        return;
	    }

        // Repeated values are skipped, except -1, which pops again on every call.
        if(oldCounter == counter && counter != -1)
            return;

	    // Examples: 3 to 5 grows; 5 to 2 shrinks; 3 to -1 counts as growth; -1 to -1 counts as
	    // shrink; -1 to 4 grows.
	    bool incCounter = counter > oldCounter || counter==-1 && oldCounter!=-1;
        oldCounter = counter;

        icon.enabled = true;
        // The number shows only for positive counts; the infinity sign shows only for -1.
        number.enabled = counter>0;
	    infinitySign.enabled = counter==-1;

	    // Stops half-finished tweens so the new pop starts from a clean scale.
	    HOTween.Kill(number);
        HOTween.Kill(icon);
        HOTween.Kill(infinitySign);

	    float scale = incCounter ? incraseScaleFactor : decraseScaleFactor;

	    number.scale = initScale*scale;
	    icon.scale = initScaleSprite*scale;
	    infinitySign.scale = initInfSignScale*scale;

	    // Each sprite tweens from its popped scale back to its recorded one; the Vector2 cast
	    // gives z 0.
	    HOTween.To(number, scaleTime, new TweenParms().Prop("scale", (Vector3)initScale).Ease(easeType));
	    HOTween.To(icon, scaleTime, new TweenParms().Prop("scale", (Vector3)initScaleSprite).Ease(easeType));
	    HOTween.To(infinitySign, scaleTime, new TweenParms().Prop("scale", (Vector3)initInfSignScale).Ease(easeType));
	}
}
