/*
 * Holds two developer MonoBehaviours. MemoryUsage has an empty OnGUI. Test times 10 million float
 * and int multiplications and repeated tag searches with realtimeSinceStartup. It also has an
 * alert that reopens itself when answered, and two-finger gesture handlers, registered in OnEnable
 * with the value 900, that log the elapsed time.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Memory使用情况
/// </summary>
public class MemoryUsage : MonoBehaviour
{
    void OnGUI(){
    }
}

class Test : MonoBehaviour
{
    Dictionary<string, string> d = new Dictionary<string, string>();
    void TestFloat(){
        var f = 1.111f;
        var s = Time.realtimeSinceStartup;
        // Repeated squaring of 1.111 reaches float infinity within a few iterations, so most of
        // the loop multiplies infinity.
        for(var i = 0; i < 10000000;++i){
            f *= f;
        }
        var e = Time.realtimeSinceStartup;
        UtilLog.LogNormal("Float * time:" + (e - s));
        var n = 3323;
        s = Time.realtimeSinceStartup;
        for(var i = 0; i < 10000000;++i){
            // Integer squaring wraps around silently in C#'s default unchecked context.
            n *= n;
        }
        e = Time.realtimeSinceStartup;
        UtilLog.LogNormal("Int * time:" + (e - s));
    }

    void TestFindObjs(){
        var objs = GameObject.FindGameObjectsWithTag("Player");
        var list = new List<GameObject>(objs);
        var s = Time.realtimeSinceStartup;
        for(var i = 0; i < 10000; ++i){
            GameObject.FindGameObjectsWithTag("Player");
        }
        var e = Time.realtimeSinceStartup;
        UtilLog.LogNormal("TestFindObjs time:" + (e - s));

        s = Time.realtimeSinceStartup;
        for(var i = 0; i < 10000; ++i){
            
        }
        e = Time.realtimeSinceStartup;
        UtilLog.LogNormal("TestFindObjs time:" + (e - s));

    }

    void Awake(){
    }

    void Update(){
        if(Input.GetMouseButton(1)){
        }

    }
    
    /// <summary>
    /// ShowAlert is passed as its own callback, so each answer opens another dialog, now with
    /// button "BBB"; TestAlert opens the first with "AAA".
    /// </summary>
    void ShowAlert(bool ok,System.Object args){
        AlertDialog.ShowDialog(ShowAlert, null, "abc", "bcd:" + Time.deltaTime, new string[]{"BBB"}, AlertDialog.Style.BeAttack);
    }

    void TestAlert(){
        AlertDialog.ShowDialog(ShowAlert, null, "abc", "bcd:" + Time.deltaTime, new string[]{"AAA"}, AlertDialog.Style.BeAttack);
    }

    void OnEnable(){
        FingerManager.RegisterEvent(FingerManager.GestureType.TwoFingersDown, 900, OnTwoFingersDown);
        FingerManager.RegisterEvent(FingerManager.GestureType.TwoFingersUp, 900, OnTwoFingersUp);
    }

    bool OnTwoFingersDown(System.Object param){
        // The gesture parameter must be a List<object> holding a boxed float at index 4, or the
        // casts throw; returning true is the handler's result to FingerManager.
        var paramList = (List<System.Object>)param;
        var timePassed = (float)paramList[4];
        UtilLog.LogNormal("ON TWO FINGERS DOWN" + timePassed);

        return true;
    }
    
    bool OnTwoFingersUp(System.Object param){
        var paramList = (List<System.Object>)param;
        var timePassed = (float)paramList[4];
        UtilLog.LogNormal("ON TWO FINGERS UP" + timePassed);

        return true;
    }
}
