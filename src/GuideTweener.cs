/*
 * Moves the object around a loop of four coordinates. Each StartTween jumps to the current point
 * and tweens to the next one. When a tween finishes, Update starts the next leg on the next frame
 * whose count is a multiple of 10.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuideTweener : MonoBehaviour
{
    public TweenPosition Tp;
    public List<Vector2> Coordinate;
    public float Speed = 1;
    
    void Update()
    {
        if (Time.frameCount % 10 != 0 )
            return;
        if(!reset)
            return;
        StartTween();
        reset = false;
    }

    public int Index { get; set; }

    bool reset;
    
    public void OnFinish()
    {
        reset = true;
    }
    
    public void StartTween()
    {    
        Index++;
        // Only the first four entries of Coordinate are used, so it needs at least four.
        int index1 = Index % 4;
        
        transform.localPosition = (Vector3) Coordinate[index1];

        Tp = TweenPosition.Begin(gameObject, 1,
            new Vector3(Coordinate[(Index + 1) % 4].x, Coordinate[(Index + 1) % 4].y, 0));
        
        float x = Coordinate[(Index + 1) % 4].x - Coordinate[index1].x;
        float y = Coordinate[(Index + 1) % 4].y - Coordinate[index1].y;
        // From (0,0) to (300,-100) with Speed 1, d is 300 and the leg lasts 3 seconds.
        float d = Mathf.Max(Mathf.Abs(x),Mathf.Abs(y));
        float dura = d / (100 * Speed);
        
        Tp.duration = dura;
        
        Tp.onFinished = new List<EventDelegate>() {new EventDelegate(OnFinish)};
        Tp.enabled = true;

    }
}
