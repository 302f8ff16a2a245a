/*
 * Tags a landing area object with its landing type, which stays LoginAll unless InitLandingArea
 * reads one; IsInLandingArea copies it to FightModel.
 */
using UnityEngine;

namespace Sword
{
	public class LoginItem : MonoBehaviour
	{
		public LoginType type = LoginType.LoginAll;
	}
}
