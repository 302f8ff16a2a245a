/*
 * Unity scene helpers plus a handler for server-issued commands. ServerUtilUnity unpacks a command
 * id and an argument list and routes them. ToggleObjectByServerCmd finds an object by path,
 * falling back to a name search under the nearest findable ancestor, and sets its active state.
 * SendMessageToGameObject invokes a named method.
 */
using UnityEngine;
using ProtoBuf;
using System.Collections.Generic;

public static class UtilUnity
{
    public const int SERVER_CMD_ID_TOGGLE_OBJECT = 0;
    public const int SERVER_CMD_ID_MESSAGE_TO_OBJECT = 1;


    public static string GetFullPath(this Transform tr)
    {
        string fullPath = string.Empty;

        // Walks up to the root, prepending each name, so the result always starts with a slash,
        // e.g. "/Root/Panel/Btn".
        for (Transform p = tr; p != null; p = p.parent)
        {
            fullPath = "/" + p.name + fullPath;
        }

        return fullPath;
    }

    public static void SetLayerRecursive(Transform tr, int layer)
    {
        if (tr == null)
        {
            return;
        }

        tr.gameObject.layer = layer;
        // Enumerating a Transform yields only its direct children, so the recursion covers the
        // whole subtree.
        foreach (Transform child in tr)
        {
            SetLayerRecursive(child, layer);
        }
    }

    public static void ActiveObject(Object obj, bool act)
    {
        if (obj == null)
        {
            return;
        }

        // Only GameObject and Behaviour are handled; any other Object type is left unchanged.
        if (obj is GameObject)
        {
            GameObject go = (GameObject)obj;
            go.SetActive(act);
        }
        else if (obj is Behaviour)
        {
            Behaviour behaviour = (Behaviour)obj;
            behaviour.enabled = act;
        }
    }


    public static Transform FindChild(Transform parent, string childName)
    {
        // Includes inactive objects and the parent itself. The first name match in the returned
        // array wins.
        Transform[] children = parent.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < children.Length; i++)
        {
            if (children[i].name == childName)
            {
                return children[i];
            }
        }

        return null;
    }

    //服务器
    public static void ServerUtilUnity(object param)
    {
        // param must be a List<object> holding the command id and then a List<object> of
        // arguments, or the casts throw. Toggle takes a path, an active flag and an
        // include-descendants flag. Message takes a path and a method name. Unknown ids are
        // ignored.
        List<object> paramObj = (List<object>)param;
        int cmd = System.Convert.ToInt32(paramObj[0]);
        List<object> valueObj = (List<object>)paramObj[1];

        switch (cmd)
        {
            case SERVER_CMD_ID_TOGGLE_OBJECT:
                {
                    string path = valueObj[0].ToString();
                    bool isActive = System.Convert.ToBoolean(valueObj[1]);
                    bool containChild = System.Convert.ToBoolean(valueObj[2]);
                    ToggleObjectByServerCmd(path, isActive, containChild);
                }
                break;
            case SERVER_CMD_ID_MESSAGE_TO_OBJECT:
                {
                    string path = valueObj[0].ToString();
                    string messageName = valueObj[1].ToString();
                    SendMessageToGameObject(path, messageName);
                }
                break;
            default:
                break;
        }

    }

    public static void ToggleObjectByServerCmd(string path, bool isActive, bool containChild)
    {

        string tempPath = path;
        // GameObject.Find skips inactive objects. When it misses, the loop strips one trailing
        // segment at a time until an ancestor is found. It then searches that ancestor's subtree,
        // inactive objects included, by the last path segment. Only the first ancestor found is
        // searched.
        GameObject go = GameObject.Find(tempPath);
        if (go == null)
        {
            GameObject goParent;
            bool Found = false;

            int index = tempPath.LastIndexOf("/");
            string name = tempPath.Substring(index + 1, tempPath.Length - index - 1);

            while (tempPath.Length > 0 && !Found)
            {
                int parentIndex = tempPath.LastIndexOf("/");
                if (parentIndex < 0)
                {
                    break;
                }
                tempPath = tempPath.Substring(0, parentIndex);

                goParent = GameObject.Find(tempPath);
                if (goParent != null)
                {
                    Found = true;

                    Transform child = FindChild(goParent.transform, name);
                    if (child != null)
                    {
                        go = child.gameObject;
                    }
                }
            }
        }

        if (go == null)
        {
            return;
        }

        go.SetActive(isActive);
        if (containChild)
        {
            // Includes go itself and every descendant, inactive ones too.
            Transform[] children = go.GetComponentsInChildren<Transform>(true);
            for (int i = 0; i < children.Length; i++)
            {
                children[i].gameObject.SetActive(isActive);
            }
        }

        return;
    }

    public static void SendMessageToGameObject(string path, string messageName)
    {
        GameObject go = GameObject.Find(path);
        if (go == null)
        {
            return;
        }

        // With the default options, Unity logs an error if no component on the object has the
        // named method.
        go.SendMessage(messageName);
    }
}
