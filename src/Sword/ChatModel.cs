using System.Collections.Generic;

namespace Sword
{
    /// <summary>
    /// The latest chat lines for the chat previews (ChatC); MainInfo.ShowChat adds each new line
    /// and then sends ChatConst.NEW_MESSAGE.
    /// </summary>
    public class ChatModel : Singleton<ChatModel>
    {
        private const int MAX_CACHE_MESSAGE = 20;

        private List<string> cacheMessage = new List<string>();

        public void AddNewMessage(string message)
        {
            cacheMessage.Add(message);
            if (cacheMessage.Count > MAX_CACHE_MESSAGE)
                cacheMessage.RemoveAt(0);
        }

        public List<string> GetCacheMessage()
        {
            return cacheMessage;
        }
    }
}
