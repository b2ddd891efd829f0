/*
 * Level-select button built on SimpleButton. init hooks the click handler, looks up the "level"
 * and "levelWon" atlas frames and derives id from the GameObject name. updateButton sets the open,
 * current or locked look and the place medal. A click loads the level's scene by build index.
 */
using System;

using UnityEngine;

public class LevelButton : SimpleButton {

    public exSprite postament;
    public exSpriteFont numTxt;
    public exSprite place1;
    public exSprite place2;
    public exSprite place3;
    public exSprite lockSprite;
    
    [HideInInspector]
    public SelectLevel selectLevel;

    private int levelNum;
    private int normalIndex;
    private int wonIndex;
    private int place;

    public override void init()
    {
        base.init();
        onMouseClick = lvlClick;
        normalIndex = exatlas.GetIndexByName("level");
        wonIndex = exatlas.GetIndexByName("levelWon");
        // Drops the first three characters of the name; Convert.ToInt32 throws if the rest isn't
        // an integer.
        id = Convert.ToInt32(name.Substring(3));
    }

    public void updateButton(int levelNum, int openLevelNum, int place)
    {
        this.levelNum = levelNum;
        this.place = place;

        // E.g. with openLevelNum 5, levels 1 to 4 are open here. Level 5 goes below as current and
        // level 6 as locked. The last level also opens once it has a place, and debug builds open
        // every level.
        if (levelNum < openLevelNum || (levelNum == GamePrefs.instance.countLevels && place > 0) || Debug.isDebugBuild)
        {
            //setOpen
            setDisabled(false);
            postament.gameObject.SetActive(true);
            lockSprite.gameObject.SetActive(false);
            sprite.SetSprite(exatlas,wonIndex);
            normalFrameIndex = wonIndex;
        }
        else
        {
            // Equal to openLevelNum means current: enabled and drawn with the won frame but
            // without a postament.
            bool isBlocked = levelNum > openLevelNum;
            setDisabled(isBlocked);

            lockSprite.gameObject.SetActive(isBlocked);
            postament.gameObject.SetActive(false);

            normalFrameIndex = normalIndex;
            if (isBlocked)
            {
                index = normalIndex;
            }else
            {
                // This overrides the normalIndex set just above for the current, unblocked level.
                normalFrameIndex = wonIndex;
                index = wonIndex;
            }
            changeSprite();
        }

        numTxt.gameObject.SetActive(true);
        numTxt.text = levelNum + string.Empty;

        // Place 0 hides all three medals.
        place1.gameObject.SetActive(place == 1);
        place2.gameObject.SetActive(place == 2);
        place3.gameObject.SetActive(place == 3);
    }

    private void lvlClick()
    {
        //exsprte video plugin 
        LoadVideo.instance.PlayerLevel();
        LoadVideo.instance.HideBanner(1);

        setDisabled(true);
        SoundManager.GetInstance().StopMusic();
        // Maps the level to a build index; e.g. level 1 gives 1 + 4 - 1 = 4.
        Loader.LoadScene(selectLevel.loaderPrefab, levelNum + 4 - 1);
        GC.Collect();
    }

}
