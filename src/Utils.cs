using System.Collections.Generic;
using UnityEngine;

public static class Utils
{
    /// <summary>
    /// Every SimpleButton of the scene, each init()ed.
    /// </summary>
    public static List<SimpleButton> fillButtons()
    {
        List<SimpleButton> buttons = new List<SimpleButton>(Object.FindObjectsOfType<SimpleButton>());
        foreach (SimpleButton b in buttons)
        {
            b.init();
        }
        return buttons;
    }
}
