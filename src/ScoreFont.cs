/*
 * Plays a relative upward slide of the score font that is built once in Awake and left paused,
 * then replayed by StartEffect. Each finished run reports back to the level GUI.
 */
using UnityEngine;
using Holoville.HOTween;

public class ScoreFont : MonoBehaviour {
	public float showScoreTime = 1.0f;
	public float showScoreOffset;
	public EaseType showScoreEase;

	public exSpriteFont font;
	private Tweener tweener;
	
	
	// Use this for initialization
	void Awake () {
		tweener = HOTween.To( font.transform,
							   showScoreTime, 
							   new TweenParms()
								.Prop("localPosition", new Vector3(0,showScoreOffset,0),true)
								.Ease(showScoreEase)
								.OnComplete(OnEndTween)
								.AutoKill(false)
							   );
		tweener.Pause();
	}
	
	public void StartEffect ( ) {
		tweener.Restart();
	}
	
	void OnEndTween (  ) {
		Level.instance.gui.OnEndShowScore(this);
	}
}
