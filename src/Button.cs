/*
 * A clickable sprite button driven by polling the mouse every frame in Update. The mouse's world
 * position, offset by the button's position, is tested against the normal sprite's bounding rect,
 * which is captured in Start. The result drives a NORMAL/OVER/PRESSED state machine. SetState
 * enables exactly one of the four state sprites, and the events fire on the transitions. Awake
 * must run before Start, because Start reads normalSprite.
 */
using UnityEngine;

//attach this button to a GameObject with a exSprite 
//the texture on the GO is the NORMAL texture for the button
[RequireComponent(typeof(exSprite))]
public class Button : MonoBehaviour
{
    public delegate void OnButton(Button btn);

    public enum STATE
    {
        NORMAL = 0,
        OVER,
        PRESSED,
        DISABLED,
    }

    public event OnButton OnPress;
    public event OnButton OnRelease;
    /// <summary>
    /// Raised only on a NORMAL to OVER move without a press; OnRelease is raised only when the
    /// button is released over its bounds.
    /// </summary>
    public event OnButton OnMouseEnter;
    public event OnButton OnMouseExit;

    public exSprite overSprite;
    public exSprite pressedSprite;
    public exSprite disabledSprite;

    exSprite normalSprite;

    public bool disabled = false;
    /// <summary>
    /// Holds the last applied value, so changing disabled is acted on once, on the next
    /// UpdateDisabled call.
    /// </summary>
    bool lastDisabled = false;

    public bool captureClicks = true; //因为点击按钮时，点击事件会传递给摄像机，如果有绑定在摄像机上的脚本有点击响应，则会有问题

    /// <summary>
    /// SetState ignores repeats, so the sprites keep their scene enabled states until the first
    /// real state change.
    /// </summary>
    STATE state = STATE.NORMAL;

    /// <summary>
    /// Captured once in Start; only the transform's position offset is applied later, so later
    /// changes to the sprite's bounds go unseen.
    /// </summary>
    private Rect boundRect;

    void Awake()
    {
        normalSprite = GetComponent<exSprite>(); //reference to the normal texture on GO
    }

    // Use this for initialization
    void Start()
    {
        UpdateDisabled();
        boundRect = normalSprite.boundingRect;
    }

    void UpdateDisabled()
    {
        if (disabled != lastDisabled)
        {
            lastDisabled = disabled;
            // Re-enabling always lands on NORMAL, even under the pointer; the next Update then
            // moves the button to OVER.
            SetState(disabled ? STATE.DISABLED : STATE.NORMAL);
        }
    }

    void SetState(STATE newState)
    {
        if (state == newState)
            return;

        state = newState;

        switch (state)
        {
            case STATE.NORMAL:
                SwitchSprites(true, false, false, false);
                break;
            case STATE.OVER:

                SwitchSprites(false, true, false, false);
                break;
            case STATE.PRESSED:

                SwitchSprites(false, false, true, false);
                break;
            case STATE.DISABLED:
                SwitchSprites(false, false, false, true);
                break;
        }
    }

    void SwitchSprites(bool normal, bool over, bool pressed, bool disabled)
    {
        // The three extra sprites are optional; a missing one is simply left alone.
        if (normalSprite) normalSprite.enabled = normal;
        if (overSprite) overSprite.enabled = over;
        if (pressedSprite) pressedSprite.enabled = pressed;
        if (disabledSprite) disabledSprite.enabled = disabled;
    }

    // Update is called once per frame
    void Update()
    {
        UpdateDisabled();

        // A disabled button reads no input, and DISABLED has no case in the switch below.
        if (disabled)
            return;

        // The Vector3 result is cut to a Vector2, dropping z; e.g. mouse at world (3,2) with the
        // button at (1,1) gives (2,1) in rect space.
        Vector2 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position;
        bool isHit = boundRect.Contains(pos);
        bool downInd = Input.GetMouseButtonDown(0);
        bool pressInd = Input.GetMouseButton(0);
        bool upInd = Input.GetMouseButtonUp(0);

        // The three mouse flags were read above, before the reset, so this button still sees them.
        // Scripts running later this frame see no click.
        if (isHit && captureClicks && (downInd || upInd))
        {
            Input.ResetInputAxes();
        }

        switch (state)
        {
            case STATE.NORMAL:
                UpdateNormalState(isHit, downInd, pressInd, upInd);
                break;
            case STATE.OVER:
                UpdateOverState(isHit, downInd, pressInd, upInd);
                break;
            case STATE.PRESSED:
                UpdatePressedState(isHit, downInd, pressInd, upInd);
                break;
        }
    }

    void UpdateNormalState(bool isHit, bool isDown, bool isPressed, bool isUp)
    {
        if (!isHit)
            return;

        // A press arriving in the same frame as the pointer enters goes straight to PRESSED,
        // without OnMouseEnter.
        if (isDown)
        {
            SetPressed();
        }else
        {
            SetState(STATE.OVER);
            if (OnMouseEnter != null)
                OnMouseEnter(this);
        }
    }

    void SetPressed()
    {
        SetState(STATE.PRESSED);
        if (OnPress != null)
            OnPress(this);
    }

    void UpdateOverState(bool isHit, bool isDown, bool isPressed, bool isUp)
    {
        // The press is checked before the hit test, so a press in the frame the pointer leaves
        // still counts.
        if (isDown)
        {
            SetPressed();
            return;
        }

        if (!isHit)
        {
            SetState(STATE.NORMAL);
            if (OnMouseExit != null)
                OnMouseExit(this);
        }
    }

    void UpdatePressedState(bool isHit, bool isDown, bool isPressed, bool isUp)
    {
        // The button stays PRESSED while held, even if the pointer leaves its bounds.
        if (isPressed)
        {
            return;
        }

        //手指抬起
        if (isHit)
        {
            SetState(STATE.OVER);
            if (OnRelease != null)
                OnRelease(this);
        }
        else
        {
            // Releasing outside fires neither OnRelease nor OnMouseExit.
            SetState(STATE.NORMAL);
        }
    }
}
