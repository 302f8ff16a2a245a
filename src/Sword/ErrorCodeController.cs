/*
 * Shows the text in the second element of an error payload as a tip; a payload with one element
 * shows nothing.
 */
using System.Collections.Generic;

namespace Sword { 

	class ErrorCodeController
    {
        public static void Error(object json)
        {
            var msg = json as List<object>;
            if (msg.Count > 1)
				TinyTip.Instance().SetTip(msg[1].ToString());           
        }
  

    }
}
