// Stands in for FingerGestures: the finger, event and gesture types FingerManager reads.
// There is no device, so nothing raises these unless host/ or a test builds and sends them.
using System.Collections.Generic;
using UnityEngine;

public class FingerGestures
{
	public class Finger
	{
		public int Index;
		public Vector2 Position;
		public float TimeStationary;
	}

	// The fingers on the screen now; set by whoever feeds touches.
	public static List<Finger> Touches = new List<Finger>();
}

public enum ContinuousGesturePhase
{
	None,
	Started,
	Updated,
	Ended
}

public class FingerEvent
{
	public FingerGestures.Finger Finger;
	public Vector2 Position;
}

public class FingerDownEvent : FingerEvent
{
}

public class FingerUpEvent : FingerEvent
{
}

public class Gesture
{
	public List<FingerGestures.Finger> Fingers = new List<FingerGestures.Finger>();
	public Vector2 Position;
}

public class ContinuousGesture : Gesture
{
	public ContinuousGesturePhase Phase;
}

public class TapGesture : Gesture
{
}

public class LongPressGesture : Gesture
{
}

public class SwipeGesture : Gesture
{
}

public class DragGesture : ContinuousGesture
{
	public Vector2 DeltaMove;
}

public class PinchGesture : ContinuousGesture
{
	public float Delta;
}
