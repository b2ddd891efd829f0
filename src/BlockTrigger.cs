/*
 * Turns a block into a switch that a Tarakan rigidbody toggles on contact. Init caches the
 * sprite's start image and the atlas index of switchImg, gathers Prize components from the prize
 * objects, then applies the initial on state. Each accepted hit flips switchVal and calls
 * switchObjects, which shows the on groups and hides the off groups or the reverse, and swaps the
 * sprite image. A cooldown of timeSwitchDisable seconds blocks further hits.
 */
using UnityEngine;
using System.Collections.Generic;

public class BlockTrigger : Block
{
    public GameObject[] switchOnObj = null;
    public GameObject[] switchOffObject = null;

    public GameObject[] switchOnPrizes = null;
    public GameObject[] switchOffPrizes = null;

    public Texture switchImg;
    public float timeSwitchDisable = 0;

    public exSprite sprite;

    bool switchVal = true;

    int switchImgIndex;

    int initImgIndex;

    float timer = 0;

    List<Prize> prizesOn;
    List<Prize> prizesOff;

    public override void Init()
    {
        base.Init();

        // sprite must be assigned, since its index is read even when no switch image is set.
        initImgIndex = sprite.index;
        if(switchImg != null)
        {
            switchImgIndex = sprite.atlas.GetIndexByName(switchImg.name);
        }

        if (switchOnPrizes != null && switchOnPrizes.Length > 0)
        {
            prizesOn = new List<Prize>();
            fillPrizes(prizesOn, switchOnPrizes);
        }

        if (switchOffPrizes != null && switchOffPrizes.Length > 0)
        {
            prizesOff = new List<Prize>();
            fillPrizes(prizesOff, switchOffPrizes);
        }

        switchObjects();
    }

    void fillPrizes(List<Prize> prizeList, GameObject[] prizesArray)
    {
        foreach (GameObject o in prizesArray)
        {
            Prize prz = o.GetComponent<Prize>();
            if (prz != null)
            {
                prizeList.Add(prz);
            }
            // Without an argument this skips inactive children and also returns o's own Prize.
            // That Prize is therefore listed twice, which only repeats the same SetActive call.
            Prize[] childPrizes = o.GetComponentsInChildren<Prize>();
            if (childPrizes != null && childPrizes.Length > 0)
            {
                prizeList.AddRange(childPrizes);
            }
        }
    }

    

    void OnCollisionEnter(Collision collision)
    {
        // With timeSwitchDisable at 0 the timer never starts, so every hit toggles.
        if (timer == 0f)
        {
            if (collision.rigidbody != null && collision.rigidbody.tag == "Tarakan")
            {
                switchVal = !switchVal;
                switchObjects();

                timer = timeSwitchDisable;
            }
        }
    }

    public override void updateBlock()
    {
        base.updateBlock();

        if (timer > 0f)
        {
            timer -= Time.deltaTime;
            if (timer <= 0)
            {
                timer = 0f;
            }
        }
    }

    void switchObjects()
    {
        if (switchOnObj != null)
        {
            foreach (GameObject o in switchOnObj)
            {
                o.SetActive(switchVal);
            }
        }

        if (switchOffObject != null)
        {
            foreach (GameObject o in switchOffObject)
            {
                o.SetActive(!switchVal);
            }
        }

        if (prizesOn != null)
        {
            foreach (Prize p in prizesOn)
            {
                // Prizes already marked realize keep whatever state they have.
                if (p.realize == true)
                {
                    continue;
                }

                p.gameObject.SetActive(switchVal);
            }
        }

        if (prizesOff != null)
        {
            foreach (Prize p in prizesOff)
            {
                if (p.realize == true)
                {
                    continue;
                }
                p.gameObject.SetActive(!switchVal);
            }
        }

        
        if(switchImg != null)
        {
            // The on state shows the original image and the off state shows switchImg.
            sprite.SetSprite(sprite.atlas, switchVal == true ? initImgIndex : switchImgIndex, false);
        }
    }
}
