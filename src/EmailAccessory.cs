using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One attachment row of an open mail: an icon named after the soldier, weapon, picture or resource
/// and the amount.
/// </summary>
public class EmailAccessory : MonoBehaviour
{
    public string mailKey;

    public void setValue(string key, EmailRead.AccessoryType type, object info)
    {
        mailKey = key;
        string id;
        int amount = 1;
        if (type == EmailRead.AccessoryType.Weapon)
        {
            id = (string)info;
        }
        else
        {
            // Soldiers, pictures and resources come as [id, amount].
            List<object> pair = (List<object>)info;
            id = pair[0].ToString();
            amount = Convert.ToInt32(pair[1]);
        }
        Transform iconTr = transform.Find("Icon");
        if (iconTr != null && iconTr.GetComponent<UISprite>() != null)
            iconTr.GetComponent<UISprite>().spriteName = id;
        Transform countTr = transform.Find("Count");
        if (countTr != null && countTr.GetComponent<UILabel>() != null)
            countTr.GetComponent<UILabel>().text = "x" + amount;
    }
}
