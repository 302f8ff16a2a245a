#region

using UnityEngine;

#endregion

public class FSCRotation : MonoBehaviour
{
    public float fspeed = 360;

    // Update is called once per frame
    private void Update()
    {
        // Spins about local z at fspeed degrees per second. 360 is one turn a second.
        transform.Rotate(Vector3.forward*Time.deltaTime*fspeed);
    }
}
