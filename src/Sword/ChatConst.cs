/*
 * Holds the event key for new chat messages, computed from a string hash when the class loads;
 * senders and listeners must both read this field.
 */
using UnityEngine;

namespace Sword
{
	public class ChatConst
	{
		public static int NEW_MESSAGE = "new_message".GetHashCode();
	}
}
