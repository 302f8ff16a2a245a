/*
 * Animates ten child sprites named "0" to "9" as a running highlight. Update adds speed to
 * control, and once control passes 10, changeIcon resets the previously highlighted sprite to the
 * disabled look and size and enlarges the next one in order, wrapping after the tenth.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LoadingChangeIcon : MonoBehaviour {

    private List<UISprite> items = new List<UISprite>();

    public string enableSpriteName = "pve_coin2_1";
    public string disableSpriteName = "pve_coin4_2";
    public float speed = 1f;

    private UISprite preSP = null;
    private int delta = 0;
    private float control = 1f;
    public int defualtSize = 50;
    public int indexSize = 70;

    void Awake () 
    {
        for(int i = 0; i < 10; i++)
        {
            UISprite sp = transform.FindChild("" + i).GetComponent<UISprite>();
            sp.height = defualtSize;
            sp.width = defualtSize;

            items.Add(sp);
        }
    }

	void Update()
	{
        // With speed 1 and control reset to 0, control climbs to 11 before the test passes, so the
        // highlight moves every twelfth frame.
        if(control > 10)
        {
            changeIcon();
            control = 0;
        }
        else
        {
            control += speed;
            if(control < 0)
            {
                control = -1;
            }
        }
	}

    private void changeIcon()
    {
        if(items.Count <= 0)
        {
            return;
        }
        if(delta > 9)
        {
            delta = 0;
        }

        setEffect(preSP, disableSpriteName, defualtSize);
        setEffect(items[delta], enableSpriteName, indexSize);
        ++delta;
    }

    private void setEffect(UISprite sprite, string spName, int size)
    {
        if(sprite == null)
        {
            return;    
        }
        sprite.spriteName = spName;
        sprite.height = size;
        sprite.width = size;

        // Because of this, after changeIcon's second call preSP holds the newly highlighted
        // sprite, which is reset on the following step.
        preSP = sprite;
    }
}
