/*
 * Animates the discount roll on a grid of nine cells, using static entry points that forward to
 * the single instance registered in Start. StartDraw schedules RollSign every 0.1 seconds, and
 * each tick moves the sign icon to a different random cell. StopDraw cancels that schedule and
 * parks the sign on the requested cell. The cells are built once, stored in a static list, and
 * that list is cleared when the component is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 抽奖
/// </summary>
public class LuckyDraw : MonoBehaviour
{
    static int schId = -1;
    static LuckyDraw instance = null;

    static List<Transform> discountTrs = new List<Transform>();

    static public void ActiveSelf(bool active)
    {
        if (null == instance)
        {
            return;
        }
        instance.gameObject.SetActive(active);
    }

    static public void StartDraw()
    {
        // Repeated calls do not start a second schedule.
        if (schId == -1)
            schId = TimeManager.RunTimeEvery(0.1f, RollSign, null);
    }

    static public void StopDraw(int pos)
    {
        // Cells are numbered 1 to 9; any other value returns early and leaves the roll running.
        if (pos <= 0 || pos > 9)
        {
            return;
        }

        TimeManager.RemoveSchedule(schId);
        schId = -1;
        // Requires Start to have set instance, or this call throws.
        instance.SetSignAtIndex(pos);
    }

    static void RollSign(object args)
    {
        if (instance == null)
        {
            return;
        }

        instance._RollSign(null);
    }

#region 内部变量
    GameObject signGobj;
    int curNum = 1;
#endregion

#region 组件方法

    void Start()
    {
        instance = this;
        signGobj = transform.Find("SignIcon").gameObject;
        InitAllDiscount();
    }

    void _RollSign(object args)
    {
        // Each tick picks a cell different from the current one, so the sign visibly moves every
        // 0.1 seconds.
        curNum = GetRandomNum(curNum);
        SetSignAtIndex(curNum);
        signGobj.gameObject.SetActive(true);
    }

#endregion

#region 内部方法

    void SetSignAtIndex(int pos)
    {
        // Cells are the children named "1" to "9" under RollList, created by InitAllDiscount.
        Transform tempTr = transform.Find(string.Format("RollList/{0}", pos));
        signGobj.transform.parent = tempTr;
        signGobj.transform.localPosition = Vector3.zero;
    }

    int GetRandomNum(int cur)
    {
        while (true)
        {
            int newid = 1 + (int)(UnityEngine.Random.value * 9);
            if (cur != newid)
            {
                return newid;
            }
        }
    }

    void InitAllDiscount()
    {
        // A non-empty static list means the cells already exist; OnDestroy clears it so a new
        // instance rebuilds them.
        if (discountTrs.Count > 0)
        {
            return;
        }
        Transform discounttr = null;
        const string DISCOUNT_PATH = "UI/DiscountSale/Discount";
        string basedis_path = UtilUnity.GetFullPath(transform.Find("RollList"));

        for (int i = 0; i < 9; ++i)
        {
            discounttr = UIManager.InstantiateToParent(DISCOUNT_PATH, basedis_path, (i + 1).ToString());
            // Lays the cells out in a 3x3 grid: i % 3 selects x of -100, 0 or 100 and i / 3
            // selects y of 180, 90 or 0, so i = 4 sits at (0, 90).
            discounttr.localPosition =
                new Vector3(-100 + i % 3 * 100, 180 - i / 3 * 90, 0);
            discounttr.Find("Label").GetComponent<UILabel>().text = string.Format("{0}折", i + 1);
            discountTrs.Add(discounttr);
        }
    }

    void OnDestroy()
    {
        discountTrs.Clear();
    }

#endregion

}
