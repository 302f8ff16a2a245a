using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A chat channel's message list: each AddText adds a RichTextItem line under this object, the
/// oldest lines go past MAX_LINES, and UpdateAllPos stacks the lines from the top down.
/// </summary>
public class RichText : MonoBehaviour
{
    private const int MAX_LINES = 50;

    private List<RichTextItem> items = new List<RichTextItem>();

    public void AddText(string text, string time)
    {
        GameObject go = new GameObject("RichTextItem" + items.Count);
        go.transform.parent = transform;
        go.transform.localScale = Vector3.one;
        RichTextItem item = go.AddComponent<RichTextItem>();
        item.SetContent(text, time);
        items.Add(item);
        if (items.Count > MAX_LINES)
        {
            Destroy(items[0].gameObject);
            items.RemoveAt(0);
        }
        UpdateAllPos();
    }

    public void UpdateAllPos()
    {
        float y = 0f;
        foreach (RichTextItem item in items)
        {
            item.transform.localPosition = new Vector3(0, y, 0);
            y -= item.Height;
        }
    }
}
