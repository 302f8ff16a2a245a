using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// One line of a RichText list. Chat text may hold tags "#&lt;Type;param&gt;#": "#&lt;VIP;n&gt;#" shows the VIP
/// level, and the RichtextBtn* tags ("#&lt;RichtextBtnTwo;访问|uid&gt;#") add a button whose caption is
/// the part before '|' and whose click goes to Chat.OnMutualMsgBtnClicked.
/// </summary>
public class RichTextItem : MonoBehaviour
{
    public const float LINE_HEIGHT = 30f;
    private static readonly Regex TagRegex = new Regex("#<([^;>]+);([^>]*)>#");

    public float Height = LINE_HEIGHT;

    /// <summary>
    /// The text with every tag replaced by what it shows, e.g. "#&lt;VIP;3&gt;#" by "VIP3".
    /// </summary>
    public static string GetRealContent(string content)
    {
        return TagRegex.Replace(content, m => TagText(m.Groups[1].Value, m.Groups[2].Value));
    }

    private static string TagText(string type, string param)
    {
        if (type == "VIP")
            return "[FFD200]VIP" + param + "[-]";
        return param.Split('|')[0];
    }

    public void SetContent(string content, string time)
    {
        UILabel label = NewChild("Label").AddComponent<UILabel>();
        string text = TagRegex.Replace(content, m => m.Groups[1].Value.StartsWith("RichtextBtn") ? string.Empty
            : TagText(m.Groups[1].Value, m.Groups[2].Value));
        label.text = string.IsNullOrEmpty(time) ? text : string.Format("[A0A0A0]{0}[-] {1}", time, text);

        int buttons = 0;
        foreach (Match m in TagRegex.Matches(content))
        {
            if (!m.Groups[1].Value.StartsWith("RichtextBtn"))
                continue;
            GameObject btn = NewChild(m.Groups[1].Value + buttons);
            btn.transform.localPosition = new Vector3(0, -LINE_HEIGHT * (buttons + 1), 0);
            btn.AddComponent<UILabel>().text = TagText(m.Groups[1].Value, m.Groups[2].Value);
            btn.AddComponent<BoxCollider>();
            btn.AddComponent<RichTextParam>().clickParam = m.Groups[2].Value;
            UIEventListener.Get(btn).onClick = Chat.OnMutualMsgBtnClicked;
            buttons++;
        }
        Height = LINE_HEIGHT * (buttons + 1);
    }

    private GameObject NewChild(string name)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        return go;
    }
}
