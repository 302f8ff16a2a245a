using UnityEngine;

/// <summary>
/// Class for drawing a pentangonal warfare information graph.
/// </summary>
public class PentagonPersent : MonoBehaviour
{
    /// <summary>
    /// Constant for the number of vertices in the pentangonal graph.
    /// </summary>
    public const int SIZE = 5;
    /// <summary>
    /// Graphical material object of the grid.
    /// </summary>
    public Material wbx;
    /// <summary>
    /// Vertices list of the data, containing 5 vertices.
    /// </summary>
    private Vector3[] vertexList;

    #region Routines created by Unity Editor

    void Awake()
    {
        gameObject.AddComponent<MeshFilter>();
        gameObject.AddComponent<MeshRenderer>();
    }

    #endregion

    #region Client-side logic

    /// <summary>
    /// Set the proportion of the 5 vertices based on the current warfare information
    /// </summary>
    /// <param name="persentList">
    /// Proprotions of the 5 vertices, with range [0,1]
    /// </param>
    public void SetPersent(float[] persentList)
    {
        // Vertex1..Vertex5 child positions are read once and cached as the full-scale points of
        // each axis.
        if (vertexList == null)
        {
            vertexList = new Vector3[SIZE];
            for (int i = 0; i < SIZE; i++)
            {
                Transform vertex = transform.Find("Vertex" + (i + 1));
                vertexList[i] = vertex.localPosition;
            }
        }

        Vector3[] realVertexList = new Vector3[SIZE];
        for (int i = 0; i < SIZE; i++)
        {
            // Each axis is scaled from the local origin, so 0 collapses that vertex to the origin
            // and 1 keeps the child's position.
            realVertexList[i] = vertexList[i] * persentList[i];
        }

        Vector3 pos = new Vector3(0, 0, -1);
        Vector3[] normalList = new Vector3[] { pos, pos, pos, pos, pos };
        // A fan from vertex 0 gives three triangles covering the pentagon; the winding and the -Z
        // normals make it face the UI camera.
        int[] triangles = new int[] { 0, 1, 2, 0, 2, 3, 0, 3, 4 };
        Mesh mesh = GetComponent<MeshFilter>().mesh;
        mesh.Clear();
        mesh.vertices = realVertexList;
        mesh.triangles = triangles;
        mesh.normals = normalList;
        renderer.material = wbx;
    }

    #endregion
}
