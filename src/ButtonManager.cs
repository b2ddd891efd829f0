/*
 * Hit-tests a list of SimpleButton objects against a world position once per call and routes mouse
 * or touch input to the first hit. It keeps the last hovered button in oldButton, so that button
 * gets mouseExit when the hover moves to another button or ends. When Globals.inputPaused is set,
 * it returns false and leaves oldButton untouched.
 */
using UnityEngine;
using System.Collections.Generic;

public class ButtonManager
{
    /// <summary>
    /// Shared by reference with the caller, so buttons added after construction are still tested.
    /// </summary>
    private List<SimpleButton> buttons;
    SimpleButton oldButton = null;

    public ButtonManager(List<SimpleButton> buttons)
    {
        this.buttons = buttons;
    }

    public bool buttonsRectProcess(Vector2 pos)
    {
        if (Globals.inputPaused)
        {
            return false;
        }

        // The Vector2 widens to a Vector3 with z 0 for the hit test.
        SimpleButton button = crossOneSprite(pos);
        if (button != null)
        {
            buttonUpdate(button);
            return true;
        }
        else
        {
            processOld();
            return false;
        }
    }

    void buttonUpdate(SimpleButton button)
    {
        if (button != oldButton)
        {
            if (oldButton != null)
                oldButton.mouseExit();
            oldButton = button;
        }
     
        // With exactly one touch, only the Began and Ended phases send events; Moved or Stationary
        // touches send nothing that frame.
        if (Input.touchCount == 1)
        {
            Touch myTouch = Input.GetTouch(0);
            if (myTouch.phase == TouchPhase.Began)
                button.mouseDown();
            if (myTouch.phase == TouchPhase.Ended)
                button.mouseUp();
        }
        else
        {
            if (Input.GetMouseButtonDown(0))
            {
                button.mouseDown();
            }
            else if (Input.GetMouseButtonUp(0))
            {
                button.mouseUp();
            }
            else
            {
                // With no click, the hovered button gets mouseEnter on every frame.
                button.mouseEnter();
            }
        }
    }

    void processOld()
    {
        if(oldButton!=null)
        {
            oldButton.mouseExit();
            oldButton=null;
        }
    }

    /// <summary>
    /// The first match in list order wins, so earlier buttons take priority where buttons overlap.
    /// activeSelf checks only the button's own active flag.
    /// </summary>
    SimpleButton crossOneSprite(Vector3 pos)
    {
        foreach (SimpleButton button in buttons)
        {
            if (!button.gameObject.activeSelf)
                continue;
            if (button.sprite == null)
                continue;
            if (button.sprite.IsBoundHit(pos))
            {
                return button;
            }
        }
        return null;
    }
}
