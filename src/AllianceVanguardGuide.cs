/*
 * Holds the guide overlay's background, dialog, text label and next button, which Init finds by
 * path, and passes each Next click on to AllianceVanguardMgr.Instance.OnNext to advance the guide.
 */
using UnityEngine;

public class AllianceVanguardGuide : MonoBehaviour
{
    public Transform Bg;
    public Transform Dialog;
    public UILabel   Text;
    public Transform Next;

    public void Init()
    {
        Bg = transform.Find("Bg/Bg");
        Dialog = transform.Find("Dialog");
        Text = transform.Find("Dialog/Dialog/Label").GetComponent<UILabel>();
        Next = transform.Find("Dialog/Next");

        UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(Next), (UIEventManager.UIEventCallback)OnNext, null, -1);
    }

    void OnNext(object args)
    {
        AllianceVanguardMgr.Instance.OnNext();
    }

    public void HideBg(bool isHide)
    {
        // The flag goes straight to SetActive, so true shows the part; the other Hide methods
        // behave the same way.
        Bg.gameObject.SetActive(isHide);
    }

    public void HideDialog(bool isHide)
    {
        Dialog.gameObject.SetActive(isHide);
    }

    public void HideNext(bool isHide)
    {
        Next.gameObject.SetActive(isHide);
    }

    public void SetText(string text)
    {
        Text.text = text;
    }

    public void Hide(bool isHide)
    {
        this.gameObject.SetActive(isHide);
    }
}
