/*
 * Declares static Open, Clear, Close and Init methods whose bodies are all empty.
 */
using UnityEngine;
using Sword;

public class TaskCtrl
{
    //任务脚本
    public static void Open()
    {
    }
    public static void Clear()
    {
    }

    public static void Close()
    {

    }
    static void Init()
    {
    }
}
