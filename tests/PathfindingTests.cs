/*
 * Checks the grid pathfinder that buildings and soldiers share. Building places a square obstacle
 * through Obstacle.AddBuildObstacle and records it, and Clear releases every recorded obstacle
 * through DeleteBuilding, so the shared SimplePathFinder.Instance() grid is empty again for other
 * tests. The test asks for a path around one building, walks the path to check it never enters the
 * building, and then asks for a path into a cell walled in on all sides.
 */
using System.Collections.Generic;
using Seldenor.Pathfinding;
using UnityEngine;
using Xunit;

// Buildings block the grid through Obstacle.AddBuildObstacle (FightBuilding.InitObstacle); soldiers ask
// SimplePathFinder for a path (NavMoveHandler); a destroyed building frees its cells (FightLogic).
[Collection("Engine")]
public class PathfindingTests
{
    /// <summary>
    /// Static, because the grid behind SimplePathFinder.Instance() is shared; every obstacle added
    /// must be recorded so that Clear can free its cells.
    /// </summary>
    static readonly List<Obstacle> placed = new List<Obstacle>();

    static void Building(float centreX, float centreZ, int size)
    {
        GameObject go = new GameObject("building");
        // The transform's x and z become the grid's x and y.
        go.transform.position = new Vector3(centreX, 0.2f, centreZ);
        placed.Add(Obstacle.AddBuildObstacle(go.transform, size));
    }

    static void Clear()
    {
        foreach (Obstacle o in placed)
            SimplePathFinder.Instance().DeleteBuilding(o.Coor, o.Size);
        placed.Clear();
    }

    [Fact]
    public void FindsAWayRoundABuildingAndNoneToAWalledInGoal()
    {
        EngineLoop.Reset();
        try
        {
            Building(0f, 2f, 4); // cells x -2..1, y 0..3
            Vector2 start = new Vector2(-6f, 1.5f), goal = new Vector2(6f, 1.5f);
            Path path = SimplePathFinder.Instance().FindPath(start, goal);

            Assert.Equal(PathState.Complete, path.state);
            Assert.Equal(goal, path.vectorPath[path.vectorPath.Count - 1]);
            Vector2 from = start;
            // Each segment is sampled at 101 evenly spaced points, from the segment's start to its
            // end, starting at the start point.
            foreach (Vector2 to in path.vectorPath)
            {
                for (int i = 0; i <= 100; i++)
                {
                    Vector2 p = from + (to - from) * (i / 100f);
                    // The bounds are strict, so a path that runs along the building's edge passes,
                    // while one through its inside fails.
                    Assert.False(p.x > -2f && p.x < 2f && p.y > 0f && p.y < 4f, "path crosses the building at " + p);
                }
                from = to;
            }

            // Eight 1x1 buildings fill every cell from (9,9) to (11,11) except (10,10), walling
            // that cell in on all sides.
            for (int x = 9; x <= 11; x++)
                for (int y = 9; y <= 11; y++)
                    if (x != 10 || y != 10)
                        Building(x + 0.5f, y + 0.5f, 1);
            Assert.Equal(PathState.Error, SimplePathFinder.Instance().FindPath(start, new Vector2(10.5f, 10.5f)).state);
        }
        finally
        {
            // In finally, so the grid is cleared even when an assertion fails.
            Clear();
        }
    }
}
