/*
 * Moves its object between random cells of a 3×3 grid of local positions, spaced 150 apart across
 * and 90 down. It does this by giving its TweenPosition a random start and end and playing it
 * forward. Update tries to do this every tenth frame, and RandowPos also needs the frame count to
 * divide by speed. With speed 5 it plays every 10 frames; with speed 3 it plays only every 30
 * frames. RandomSort returns a shuffled copy and leaves the input unchanged.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RewardRandomBox : MonoBehaviour
{

    public ArrayList posList = new ArrayList() { new Vector3(0, 0, 0), new Vector3(150, 0, 0), new Vector3(300, 0, 0), new Vector3(0, -90, 0), new Vector3(150, -90, 0), new Vector3(300, -90, 0), new Vector3(0, -180, 0), new Vector3(150, -180, 0), new Vector3(300, -180, 0) };
    private TweenPosition tPos;
    public int speed = 5;

    void Awake()
    {
        tPos = gameObject.GetComponent<TweenPosition>();
        RandowPos();
    }

    void Update()
    {
        if (Time.frameCount % 10 != 0)
        {
            return;
        }
        RandowPos();
    }

    public void RandowPos()
    {
        if (posList != null && tPos && Time.frameCount % speed == 0)
        {
            int i = Random.Range(0, posList.Count);
            // Start and end are drawn separately, so they can be the same cell.
            tPos.from = (Vector3)posList[i];
            i = Random.Range(0, posList.Count);
            tPos.to = (Vector3)posList[i];
            tPos.PlayForward();
        }
    }

    public static ArrayList RandomSort(ArrayList array)
    {
        int count = array.Count;
        List<int> indexList = new List<int>();
        ArrayList copyArrary = new ArrayList();
        int i = 0;
        // Draws random indices and keeps only unused ones until every index is taken; an empty
        // input returns an empty list.
        while (indexList.Count < count)
        {
            int index = Random.Range(0, count);
            if (!indexList.Contains(index))
            {
                indexList.Add(index);
                copyArrary.Add(array[index]);
                i++;
            }
        }
        return copyArrary;
    }
}
