/*
 * Fills an attached UITextList with three sample lines, alternating two colour tags, when it
 * wakes.
 */
using UnityEngine;

public class EmailTest : MonoBehaviour {
	
	void Awake () {
		UITextList list = transform.GetComponent<UITextList>();
		if (list != null)
		{
			for (var i = 0; i < 3; ++i)
			list.Add((i % 2 == 0? "[FFFFFF]":"[dddddd]") + "这是邮件内容这是邮件内容这是邮件内容这是邮内容这是邮内容这是邮内容这是邮内容这是邮" + i + "[-]");
		}
	}
	
	void Update () {
	
	}
}
