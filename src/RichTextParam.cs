using UnityEngine;

/// <summary>
/// Sits on a rich-text button and keeps its "caption|id" parameter for Chat.OnMutualMsgBtnClicked.
/// </summary>
public class RichTextParam : MonoBehaviour
{
    public string clickParam = string.Empty;

    public string GetClickParam()
    {
        return clickParam;
    }
}
