/*
 * Gives an exSprite button its over, press and disable looks. Each look is either an atlas frame
 * found by texture name or, when no frame is set, a tint of the sprite. init must run first: it
 * fetches the sprite, records its normal frame and colour, and looks up the optional frames.
 * mouseEnter, mouseDown, mouseUp and mouseExit are called from outside. A press nudges the sprite
 * by pressPos, and pressCorrect undoes the nudge on release or exit. mouseUp fires both click
 * delegates unless the button is disabled.
 */
using UnityEngine;

public class SimpleButton : MonoBehaviour {
	public ObjectDelegate onMouseClick;
	public ObjectDelegateParam onMouseClickParam;
	public ObjectDelegate onMouseEnter;
	public ObjectDelegate onMouseExit;

	public int id;

	public Texture2D over;
	public Texture2D press;
	public Texture2D disable;

	public Color overColor = Color.white;
	public Color pressColor = Color.white;
	public Color disableColor = Color.white;
	
	public bool clickShift = true;
	public AudioClip sound;

	[HideInInspector]
	public exSprite sprite;
	public int normalFrameIndex;
	[HideInInspector]
	public int index;
	[HideInInspector]
	public int overIndex = -1;
	[HideInInspector]
	public int pressIndex = -1;
	[HideInInspector]
	public int disableIndex = -1;

	/// <summary>
	/// Blocks presses and clicks. Behaviour.enabled is kept as its opposite and gates the hover
	/// look and the colour resets.
	/// </summary>
	protected bool disabled;
	private bool wasPressed;
	/// <summary>
	/// Added to the position on press and subtracted on release. init sets it to zero when
	/// clickShift is off.
	/// </summary>
	private Vector3 pressPos = new Vector3(1, -1, 0);

	private Color initColor;

	public exAtlas exatlas;
		
	public virtual void init() {
		sprite = gameObject.GetComponent<exSprite>();

		if(sprite.atlas != null)
		{
			exatlas = sprite.atlas;
		}

		initColor = sprite.color;
		if (!clickShift) {
			pressPos = Vector3.zero;
		}
		normalFrameIndex = sprite.index;
		
		if(over != null) {
			overIndex = exatlas.GetIndexByName(over.name);
		}
		if(press != null) {
			pressIndex = exatlas.GetIndexByName(press.name);
		}
		if(disable != null) {
			disableIndex = exatlas.GetIndexByName(disable.name);
		}
		index = normalFrameIndex;
		enabled = !disabled;

	}
	
	public void mouseEnter() {
		// Only a button showing its normal frame takes the hover look, so a pressed or disabled
		// frame is not replaced.
		if(enabled && index == normalFrameIndex) {
			if (overIndex != -1) {
				index = overIndex;
				changeSprite();
			} else {
				sprite.color = overColor;
			}
		}
		if(onMouseEnter != null) {
			onMouseEnter();
		}
	}
	
	public void mouseExit() {
		pressCorrect();
		if(enabled  && index != normalFrameIndex) {
			index = normalFrameIndex;
			changeSprite();
		}
		if(enabled && sprite.color != initColor) {
			sprite.color = initColor;
		}

		if(onMouseExit != null) {
			onMouseExit();
		}
	}
	
	public void mouseDown() {
		if (disabled) {
			return;
		}
		if(sound != null){
			SoundManager.GetInstance().PlayOneShot(sound);
		}

		sprite.transform.position = sprite.transform.position + pressPos;
		// Records the shift so pressCorrect moves the sprite back exactly once.
		wasPressed = true;
		if(pressIndex != -1) {
			index = pressIndex;
			changeSprite();
		} else {
			sprite.color = pressColor;
		}
	}
	
	public void mouseUp() {
		// Undoes the press shift before the disabled check, so a button that becomes disabled
		// mid-press still returns to its place.
		pressCorrect();
		if (disabled) {
			return;
		}
		if(onMouseClick != null) {
			onMouseClick();
		}
		if(onMouseClickParam != null) {
			onMouseClickParam(this);
		}
		// A click handler may have disabled this button, and in that case its disable frame is
		// kept.
		if(index != normalFrameIndex && index != disableIndex) {
			index = normalFrameIndex;
			changeSprite();
		}
		if(enabled && sprite.color != initColor) {
			sprite.color = initColor;
		}		
	}
	
	private void pressCorrect() {
		if(wasPressed) {
			sprite.transform.position = sprite.transform.position - pressPos;
			wasPressed = false;
		}
	}
	
	public void setDisabled(bool disabled) {
		this.disabled = disabled;
		this.enabled = !disabled;
		if(disabled) {
			if(disableIndex != -1) {
				index = disableIndex;
				changeSprite();
			} else {
				sprite.color = disableColor;
			}
			
		} else {
			index = normalFrameIndex;
			changeSprite();
			if(sprite.color != initColor) {
				sprite.color = initColor;
			}

		}
	}
	public void changeSprite() {
		// Skips SetSprite when the sprite already shows the wanted frame.
		if(sprite.index != index) {
			sprite.SetSprite(exatlas, index, false);
		}
	}

	public delegate void ObjectDelegate();
	public delegate void ObjectDelegateParam(SimpleButton button);
}
