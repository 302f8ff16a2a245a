/*
 * Unity component with a fixed horizontal scroll range of -1365 to -825 and empty press and drag
 * hooks.
 */
using UnityEngine;

public class ArenaScrollEffect : MonoBehaviour
{
	private int _count;
    private int end;
	// 滑动范围
	float startpos = -1365f;
	float endpos = -825f;
	
	private void SetRange(int length)
	{
	}
	private void OnPress( bool isPressed )
	{
	}
	
	private void OnDrag( Vector2 delta )
	{
	}
	
	private void ScrollEnd()
	{
	}
}
