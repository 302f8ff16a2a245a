using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The HUD loudspeaker bar: shows queued loudspeaker messages one at a time, higher prio first, each
/// for inte seconds, and hides itself when the queue is empty.
/// </summary>
public class MainInfoLaba : MonoBehaviour
{
    public struct laba
    {
        public string str;
        // Seconds the message stays up.
        public int inte;
        public int prio;
    }

    private List<laba> queue = new List<laba>();
    private float hideTime;
    private bool showing;

    public void AddMessage(laba message)
    {
        // Behind every queued message of the same or higher prio.
        int index = queue.FindIndex(m => m.prio < message.prio);
        queue.Insert(index < 0 ? queue.Count : index, message);
        if (!showing)
            ShowNext();
    }

    private void ShowNext()
    {
        if (queue.Count == 0)
        {
            showing = false;
            gameObject.SetActive(false);
            return;
        }
        laba message = queue[0];
        queue.RemoveAt(0);
        UILabel label = GetComponentInChildren<UILabel>(true);
        if (label != null)
            label.text = message.str;
        hideTime = Time.time + message.inte;
        showing = true;
    }

    private void Update()
    {
        if (showing && Time.time >= hideTime)
            ShowNext();
    }

    private void OnDisable()
    {
        showing = false;
    }
}
