/*
 * Creates and deletes script modules as named child GameObjects under a shared "ScriptContainer"
 * root. AddModule finds that root lazily, reuses a child whose name matches, and otherwise creates
 * the child and adds the component. DelModule destroys the module's whole GameObject.
 */
using UnityEngine;
using System;

namespace Sword
{
	internal class ModuleManager
	{
		public static GameObject root = null;

		public ModuleManager ()
		{
		}

		public static MonoBehaviour AddModule (Type type, string goName)
		{
			UtilLog.LogNormal ("add Module " + goName);

			if (root == null)
			{
				root = GameObject.Find("ScriptContainer");
			}

			// An existing child is returned as is, so calling AddModule twice with one name gives
			// the same component rather than a second one.
			GameObject childGameObject = GameObjectUtil.GetChild(root, goName);
			if (childGameObject)
			{
				return childGameObject.GetComponent(type) as MonoBehaviour;
			}
			GameObject obj = new GameObject (goName);
			obj.transform.parent = root.transform;
			MonoBehaviour component = obj.AddComponent (type) as MonoBehaviour;
			UtilLog.LogNormal ("end Module " + goName);
			return component;
		}

		public static T AddModule<T> () where T:MonoBehaviour
		{
			UtilLog.LogNormal ("add Module " + typeof(T).Name);
			return AddModule (typeof(T), typeof(T).Name) as T;
		}

		public static bool DelModule (MonoBehaviour mod)
		{
			if (null == mod)
			{
				return false;
			}

			UtilLog.LogNormal ("DelModule " + mod.gameObject.name);

			GameObject.Destroy (mod.gameObject);

			return true;
		}

		public static void DelModules (string[] moduleNames)
		{
			MonoBehaviour mod;
			foreach(string name in moduleNames)
			{
				// Looks up the module child of the root object by name.
				GameObject child = GameObjectUtil.GetChild(root, name);
				if (child == null)
					continue;
				// Only the first MonoBehaviour on the child is taken, and deleting it removes the
				// entire child with every component on it.
				mod = child.GetComponent<MonoBehaviour>();
				if (mod == null)
					continue;
				DelModule(mod);
			}
		}
	}
}
