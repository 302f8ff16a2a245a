/*
 * Startup task that loads each named config through reflection and stores the result in
 * ConfigMgr.datas under the name returned by camelName. It pauses one frame after every third
 * name.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// 老的Config加载方式
/// </summary>
namespace Sword
{
	class TaskOldConfig : IGameTask
	{
		public override void StartTask()
		{
			StartCoroutine(ExeTask());

		}
		IEnumerator ExeTask()
		{
			UtilLog.LogSpecial("load config");
			var names = ConfigMgr.GetConfigNames();
			string fileName = null;
			int i = 0;
			foreach (var name in names)
			{
				i++;
				fileName = ConfigMgr.camelName(name);
				UtilLog.LogNormal("load config " + fileName);
				try
				{
					// For a camelName result of Foo, the lookup tries FooData first and then Foo.
					// Type.GetType with a bare name searches only the calling assembly and
					// mscorlib.
					System.Type type = System.Type.GetType(fileName + "Data");
					if (type == null)
					{
						type = System.Type.GetType(fileName);
					}
					Dictionary<object, object> data = null;
					
					// A type without a public GetData method, or a name that matches no type, gets
					// an empty dictionary, so FillData still runs for it.
					if(type != null && type.GetMethod("GetData") != null){

						//调用类静态方法
						data = type.GetMethod("GetData").Invoke(null, null) as Dictionary<object, object>;
					}else{
						data = new Dictionary<object, object>();
					}
					ConfigMgr.FillData(fileName, data);
					ConfigMgr.datas[fileName] = data;
					UtilLog.LogNormal("load config finish " + name);
				}
				catch (System.Exception ex)
				{
					// A config that throws is logged and skipped, and gets no entry in datas. It
					// still counts toward the pause after every third name.
					Debug.LogError(ex.ToString());
					Debug.LogError("Config  is error " + fileName);
					
				}
				if (i % 3 == 0)
				{
					yield return 1;
				}

			}
			UtilLog.LogSpecial("load config finish");
			
			UtilLog.LogSpecial("finish TaskOldConfig");
			
			IsComplete = true;
		}
	}
}
