/*
 * Base for readers that build FightInitData from a JSON string. Every hook here is empty or
 * returns null, so subclasses supply the work, and CreateFightInitializer only needs a
 * parameterless constructor.
 */
using System.Collections.Generic;
using UnityEngine;

// 读取进入战斗场景需要的信息类
public class FightInitializer
{
    #region construct
    public static T CreateFightInitializer<T>() where T : FightInitializer, new()
    {
        return new T();
    }
    #endregion

    #region property
    public            FightInitData FightData { get; protected set; }
    #endregion

    #region method
    public virtual FightInitData InitData(string json)
    {
        return null;
    }
    protected void InitCommonData(Dictionary<string, object> dict)
    {

    }
    protected virtual void InitAttackerData(Dictionary<string, object> dict) { }
    protected virtual void InitDefenderData(Dictionary<string, object> dict) { }
    #endregion

}
