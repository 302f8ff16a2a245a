/*
 * Binds one task row of the seven-day panel to a SevenDaysEventItem. Init finds the child widgets
 * by name and registers the Go button click. It must run before ApplyData, which fills the label,
 * check mark and progress bar and stores the item for the click handler.
 */
using System.Collections.Generic;
using UnityEngine;

public class SevenDaysEventItemUi : MonoBehaviour
{
    public UILabel Desc;
    public Transform GoActionButton; 
    public Transform Check;
    public UISlider Progress;
    public UILabel ProgressLabel;
	SevenDaysEventItem item;

    public void Init()
    {
        Desc = transform.Find("Value").GetComponent<UILabel>();
        GoActionButton = transform.Find("Go");
        Check = transform.Find("Check");
        Progress = transform.Find("Progress").GetComponent<UISlider>();
        ProgressLabel = transform.Find("Progress/Label").GetComponent<UILabel>();

        UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(GoActionButton), OnGoActionButton, null, -1);
    }

	public void ApplyData(SevenDaysEventItem sevenDaysEventItem)
	{
		item = sevenDaysEventItem;
        Check.gameObject.SetActive(false);
        GoActionButton.gameObject.SetActive(false);
        Progress.gameObject.SetActive(false);
        Desc.text = item.Desc;
        // The Go button shows only while the panel displays the event's current day and the item
        // is unfinished; finished items show the check mark instead.
        GoActionButton.gameObject.SetActive(SevenDaysEvent.Instance.Ui.CurrentUiDay == SevenDaysEvent.Instance.CurrentDay && !item.IsFinish);
        Check.gameObject.SetActive(item.IsFinish);
        Progress.gameObject.SetActive(true);
        // Example: Current 3 and Total 5 give a bar value of 0.6 and the label "3/5".
        Progress.value = item.Current * 1.0f / item.Total;
        Progress.ForceUpdate();
        ProgressLabel.text = string.Format("{0}/{1}", item.Current, item.Total);
	}

    /// <summary>
    /// GoAction is [action name, argument]: "OpenUi" and "UpgradeBuilding" pass the argument to the
    /// matching SevenDaysEvent method, and other names do nothing.
    /// </summary>
    void OnGoActionButton(object args)
    {
        List<object> list = (List<object>)item.GoAction;
        string action = list[0].ToString();
        switch(action)
        {
            case "OpenUi":
                SevenDaysEvent.OpenUi(list[1]);
                break;
            case "UpgradeBuilding":
                SevenDaysEvent.UpgradeBuilding(list[1]);
                break;
        }
    }
}
