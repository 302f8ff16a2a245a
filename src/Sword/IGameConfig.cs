/*
 * Abstract base for JSON configs. A subclass sets ConfigName in its constructor. Load reads the
 * text file for that name, logs it, and stores MiniJSON's result in data, which GetData returns.
 */
using System;
using UnityEngine;
using Sword;
using MiniJSON;
using Object = System.Object;

namespace Sword
{
    public abstract class IGameConfig
    {
        private const string JsonPath = "Config/";
        protected string ConfigName;

        protected IGameConfig()
        {
        }
      
        public virtual void Load()
        {
            string str =Getjson(ConfigName);
            UtilLog.LogNormal("json " + str);
            data = Json.Deserialize(str);
        }

        //当Load结束的时候，读取完成的文件都将赋值给data
        protected object data;

        //读取整的部分内容
        public object GetData()
        {
            return data;
        }

        public string Getjson(string fileName)
        {
            // Example: ConfigName Login/Login reads Config/Login/Login.txt. A read failure is
            // logged and yields null.
            string filePath = string.Format("{0}{1}.txt", JsonPath, fileName);
            try
            {
                return FileHelper.GetText(filePath);
            }
            catch (Exception ex)
            {
                UtilLog.LogError("can't find file " + fileName + ", " + ex);
                return null;
            }
        }
    }
}
