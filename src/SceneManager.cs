/*
 * Keeps one active scene type plus a history stack of earlier types. Every switch calls CLear on
 * the outgoing IScene and then Init on the incoming one. GoToScene pushes the outgoing type before
 * entering the target, and PopScene returns to the most recently pushed type. Types are resolved
 * through a fixed dictionary of scene singletons.
 */
using System.Collections.Generic;
using UnityEngine;
using Sword;

public class SceneManager : Singleton<SceneManager>
{
    /// <summary>
    /// Built once. Every entry is a singleton, so each switch reuses the same scene objects along
    /// with any fields they still hold.
    /// </summary>
    private static Dictionary<SceneType, IScene> sceneDic = new Dictionary<SceneType, IScene>()
    {
        {SceneType.MainCity, Singleton<SceneCity>.Instance},
        {SceneType.Fight, Singleton<SceneFight>.Instance},
        {SceneType.OtherCity, Singleton<SceneVisit>.Instance},
        {SceneType.Galaxy, Singleton<SceneGalaxy>.Instance},
        {SceneType.Rally, Singleton<SceneRally>.Instance},
        {SceneType.Login, Singleton<SceneLogin>.Instance},
        {SceneType.None, Singleton<SceneNull>.Instance},
        {SceneType.Replay, Singleton<SceneReplay>.Instance},
    };
    private Stack<SceneType> sceneStack = new Stack<SceneType>();
    private SceneType currentType;

    public SceneType CurrentType
    {
        get { return currentType; }
    }

    public SceneType LastType
    {
        get
        {
            // With an empty history, for example before any GoToScene has run, this reports None.
            if (sceneStack.Count > 0)
            {
                return sceneStack.Peek();
            }
            return SceneType.None;
        }
    }


    /// <summary>
    /// 把当前场景替换成指定场景
    /// </summary>
    public void GoToScene(SceneType type)
    {
        // 判断是否已经是当前场景
        if (currentType == type)
        {
            // Re-entering the current scene does nothing: no CLear or Init runs and nothing is
            // pushed.
            return;
        }
        // 关闭协程
        MainCamera.Instance.StopAllCoroutines();

        // Order matters below. Clear and Init both look up the scene by currentType, so the old
        // scene must be cleared before the field is reassigned, and the new one initialised only
        // after.
        UtilLog.LogSpecial("scene from " + currentType + " to " + type);
        // 清理当前场景
        Clear();
        // 将当前场景入栈
        sceneStack.Push(currentType);
        // 进入指定场景
        currentType = type;

        Init();
    }

    /// <summary>
    /// 退回本场景之前的那个场景（如果栈中没有场景，则不进行操作）
    /// </summary>
    public void PopScene()
    {
        // 如果没有下一个场景则返回
        if (sceneStack.Count == 0)
        {
            return;
        }

        // 从栈中拿到最近场景的类型
        SceneType lastType = sceneStack.Pop();

        UtilLog.LogSpecial("scene from " + currentType + " to " + lastType);

        // 清理当前场景
        Clear();

        // 进入上个场景
        currentType = lastType;
        Init();
    }

    private void Clear()
    {
        // Types missing from the dictionary are skipped without any call.
        if (sceneDic.ContainsKey(currentType))
        {
            sceneDic[currentType].CLear();
        }
    }

    private void Init()
    {
        if (sceneDic.ContainsKey(currentType))
        {
            sceneDic[currentType].Init();
        }
    }
}
