/*
 * Runs city-view guides that consume taps, with building moving as the only kind. A MonoBehaviour
 * keeps itself as the static Instance and listens for taps while enabled. StartGuide starts the
 * chosen guide, and from the next end of frame it forwards taps and move-begin events to
 * MoveBuildingGuide until StopGuide.
 */
using UnityEngine;
using Sword;

public class CityGuide : MonoBehaviour
{
	public enum CityGuideType : byte
	{
		None = 0,
		MoveBuilding = 1,
	}
	
	private static CityGuide instance;

	public static CityGuide Instance
	{
		get { return instance; }
	}

	private bool isGuiding;

	public bool IsGuiding
	{
		get { return isGuiding; }
	}
	
	private CityGuideType currentType;
	
	private void OnEnable()
	{
		// Registered with 500 and unregistered with the same pair on disable, so taps reach this
		// only while the component is enabled.
		FingerManager.RegisterEvent(FingerManager.GestureType.Tap, 500, OnTap);
	}
	
	private void OnDisable()
	{
		FingerManager.UnregisterEvent(FingerManager.GestureType.Tap, 500);
	}

	private void Awake()
	{
		instance = this;
	}
	
	/// <summary>
	/// Returns false when no guide is active. Otherwise it returns whatever the current type's
	/// handler returns.
	/// </summary>
	private bool OnTap(object param)
	{
		if (!isGuiding)
		{
			return false;
		}
		
		switch (currentType)
		{
			case CityGuideType.MoveBuilding:
			{
				return MoveBuildingGuide.OnTap(param);
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// 刚进入主界面就应该出现指引，于是进入主界面的时候就需要Start.但是为了指引单一原则，还是需要出队列的。
	/// </summary>
	public void StartGuide(CityGuideType type)
	{
		// isGuiding only turns true at the end of the frame, so a second call in the same frame
		// still passes this check.
		if (isGuiding)
		{
			return;
		}
		
		if (type == CityGuideType.None)
		{
			return;
		}
		
		currentType = type;
		
		switch (type)
		{
			case CityGuideType.MoveBuilding:
			{
				MoveBuildingGuide.Start();
				break;
			}
		}
		
		// isGuiding is set only after the start, so taps in this frame are not yet routed to the
		// guide.
		StartCoroutine(SetGuideState());
	}
	
	/// <summary>
	/// 因为状态机有延迟，让状态机再gotoState以后再设置上指引的状态。
	/// </summary>
	private System.Collections.IEnumerator SetGuideState()
	{
		// WaitForEndOfFrame delays the flag until the current frame has rendered.
		yield return new WaitForEndOfFrame();
		isGuiding = true;
	}
	
	/// <summary>
	/// 手动调用，切换到另外一种指引。
	/// </summary>
	public void StopGuide()
	{
		// Drops the guide state and hides both the hand and the 3D marker. currentType is left as
		// it is.
		isGuiding = false;
		GuideUtil.HideHand();
		GuideUtil.Hide3D();
	}
	
	public void OnBuildingMoveBegin()
	{
		if (!isGuiding)
		{
			return;
		}
		
		switch (currentType)
		{
			case CityGuideType.MoveBuilding:
			{
				MoveBuildingGuide.OnBuildingMoveBegin();
				break;
			}
		}
	}
	
	public void Clear()
	{
		StopGuide();
	}
}
