using System;
using UnityEngine;

namespace Sword
{
    public static class ApplicationUtil
    {
        public const int DEFAULT_FRAME_RATE = 30;

        /// <summary>
        /// The game is played in landscape only.
        /// </summary>
        public static void SetOrientation()
        {
            Screen.orientation = ScreenOrientation.LandscapeLeft;
        }

        public static void SetDefaultFrameRate()
        {
            Application.targetFrameRate = DEFAULT_FRAME_RATE;
        }

        /// <summary>
        /// URL-escaped "uid|device model|operating system|device id" for the device stats request.
        /// </summary>
        public static string GetSystemInfoStr(object uid)
        {
            string info = string.Join("|", new string[] {
                uid == null ? string.Empty : uid.ToString(),
                SystemInfo.deviceModel,
                SystemInfo.operatingSystem,
                SystemInfo.deviceUniqueIdentifier });
            return Uri.EscapeDataString(info);
        }
    }
}
