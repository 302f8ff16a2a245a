/*
 * Each enable sends the current guide step and this object's name to the server, with seconds
 * since startup as the content.
 */
using NewbieGuide;
using UnityEngine;

public class NGSendLogToServer : MonoBehaviour
{

	void OnEnable ()
	{
	    var keyStr = Time.realtimeSinceStartup.ToString();
        NewbieGuideRpc.SendGuideLog("New_Newbie_Step_" + NewbieGuideCtrl.GetCurGuideStep() + "_" + gameObject.name, keyStr);
	}
}
