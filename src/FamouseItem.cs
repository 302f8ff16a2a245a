using UnityEngine;

/// <summary>
/// One row of the hall-of-fame list: rank, name and value, draggable with the list's camera.
/// </summary>
public class FamouseItem : MonoBehaviour
{
    public void UpdateUI(UIDraggableCamera dragCamera, string rank, string nickName, string value)
    {
        UIDragCamera drag = GetComponent<UIDragCamera>();
        if (drag != null)
        {
            drag.draggableCamera = dragCamera;
        }
        transform.Find("Rank").GetComponent<UILabel>().text = rank;
        transform.Find("Name").GetComponent<UILabel>().text = nickName;
        transform.Find("Value").GetComponent<UILabel>().text = value;
    }
}
