/*
 * Represents one map object whose removal runs on a timer. Assigning MyInfo places the object,
 * puts it under the sundries root, and makes a click open its UI. The countdown panel, its label
 * and its progress bar are created or found on first access and then cached. RefreshProcessBar
 * computes elapsed time from mInfo.state and tells SundriesManager when the timer is done.
 * SendRemove checks the build queue and the resource amount before passing the request on.
 */
using UnityEngine;

public class Sundries : MonoBehaviour
{
    public const string RES_KEY_MINE = "mine";

    SundryInfo mInfo;

    public SundryInfo MyInfo
    {
        get { return mInfo; }
        set
        {
            mInfo = value;
            transform.position = mInfo.position;
            transform.parent = SundriesManager.SundriesRoot;
            UIEventListener.Get(gameObject).onClick += OpenThisSundriesUI;
        }
    }

    public const string PATH_COUNT_UI = "UI/Panels/SundriesCountDown";
    Transform countDown;
    public Transform CountDown
    {
        get
        {
            if(countDown == null)
            {
                // Instantiated under this object's own full path the first time it is read;
                // InfoLab and ProcessBar both go through it.
                countDown = UIManager.InstantiateToAnyParent(PATH_COUNT_UI, UtilUnity.GetFullPath(transform), "CountDown");
            }
            return countDown;
        }
    }
    UILabel infolab;
    public UILabel InfoLab
    {
        get
        {
            if(infolab == null)
            {
                infolab = UtilUnity.FindChild(CountDown, "Label").GetComponent<UILabel>();
            }
            return infolab;
        }
    }

    UISlider processBar;
    public UISlider ProcessBar
    {
        get
        {
            if (processBar == null)
            {
                processBar = UtilUnity.FindChild(CountDown, "ProgressBar").GetComponent<UISlider>();
            }
            return processBar;
        }
    }


    public static void OpenThisSundriesUI(GameObject go)
    {
        // Records the clicked object as the selected one before SundriesUI.Show, so the UI can
        // read it.
        SundriesUI.SelectedSundries = go.GetComponent<Sundries>();
        BuildingUtil.PlaySelectEffect(go.transform);
        Sword.Singleton<Sword.BuildingManager>.Instance.DoSelectCurrentBuilding();
        SundriesUI.Show();
    }

    public void RefreshProcessBar()
    {
        int now = UtilTime.GetTimeStamp();
        // Elapsed seconds are the current timestamp minus state. With state 1000, now 1030 and
        // maxTime 60, the offset is 30, the bar reads 0.5 and the label shows 30.
        int offset = now - mInfo.state;
        float cpRate = (float)offset / mInfo.maxTime;
        // Completion is reported only while state is positive and elapsed time has reached
        // maxTime; the label is clamped so it never shows below zero.
        if(mInfo.state > 0 && offset >= mInfo.maxTime)
        {
            SendRemoveDone();
        }
        InfoLab.text = string.Format("剩余 {0} 秒", Mathf.Max(mInfo.maxTime - offset,0));
        ProcessBar.value = cpRate;
    }
    public int GetRemainTime()
    {
        int now = UtilTime.GetTimeStamp();
        int offset = now - mInfo.state;
        float cpRate = (float)offset / mInfo.maxTime;
        // Unlike the label, this value is not clamped and turns negative once time has run out.
        return (mInfo.maxTime - offset);
    }
    public void CompletelyClear()
    {
        // Closes the UI first if it shows this object, then unregisters and destroys it.
        if(SundriesUI.SelectedSundries == this)
        {
            SundriesUI.Close();
        }
        SundriesManager.sundries.Remove(this);
        Destroy(gameObject);
    }

    bool CheckRes()
    {
        // Gas must be strictly greater than the "mine" cost; with Gas 100 and cost 100 the check
        // fails.
        if(Sword.Singleton<Sword.RoleModel>.Instance.RoleInfo.Gas > mInfo.cost_Res[RES_KEY_MINE])
        {
            return true;
        }

        return false;
    }

    public void SendRemove()
    {
        // The queue test runs before the resource test, so a busy queue is reported even when
        // resources are also short.
        bool isCanDoing = Sword.Singleton<Sword.BuildingQueueModel>.Instance.ProductUsedList < Sword.Singleton<Sword.BuildingQueueModel>.Instance.ProductTotalList;
        if (!isCanDoing)
        {
            AlertDialog.ShowDialog(null, null, "提示", "建筑列队正忙...", new string[] { "确定" }, AlertDialog.Style.Error);
            return;
        }
        if(!CheckRes())
        {
            AlertDialog.ShowDialog(null, null, "提示", "资源不足", new string[] { "确定" }, AlertDialog.Style.Error);
            return;
        }
        SundriesManager.SendRemove(this);
    }

    public void SendCancelRemove()
    {
        SundriesManager.SendCancelRemove(this);
    }

    void SendRemoveDone()
    {
        SundriesManager.RemoveDone(this);
    }
}
