/*
 * Wraps the fight-guide text label and background sprite. Init must run before any setter, because
 * it finds both by child name and routes background clicks to FightGuide.
 */
using UnityEngine;

public class FightGuidePanel : MonoBehaviour
{
    public UILabel Text;
    public UISprite Bg;

    public void Init()
    {
        Text = this.transform.Find("Text").GetComponent<UILabel>();
        Bg = this.transform.Find("Bg").GetComponent<UISprite>();

        UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(Bg.transform), OnBgClicked, null, -1);
    }

    void OnBgClicked(object args)
    {
        FightGuide.OnFightGuideBgClicked();
    }

    public void SetText(string str)
    {
        Text.text = str;
    }

    public void SetTextPos(Vector3 pos)
    {
        Text.transform.localPosition = pos;
    }

    public void Hide(bool isHide)
    {
        // The flag goes straight to SetActive, so passing true shows the panel; HideBg likewise
        // enables the sprite on true.
        this.transform.gameObject.SetActive(isHide);
    }

    public void HideBg(bool isHide)
    {
        Bg.enabled = isHide;
    }
}
