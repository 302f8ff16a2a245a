/*
 * Draws the guard area as a mask texture on a flat 70 by 70 quad. Awake reshapes the mesh and
 * sizes the texture, Start blacks the mask out, and Show repaints it black with one white pixel
 * per cell of the given area. The texture and the black fill buffer are built lazily, so Show and
 * Hide still work after Clear destroys them.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class GuardAreaRenderer : MonoBehaviour
{
    /// <summary>
    /// !单例模式
    /// </summary>
    private static GuardAreaRenderer _instance;
    /// <summary>
    /// Null until Awake runs; with several instances, the last one to wake wins.
    /// </summary>
    public static GuardAreaRenderer Instance
    {
        get { return _instance; }
    }

    public Material GuardMaterial;

    /// <summary>
    /// 网格颜色
    /// </summary>
    public Color GridColor;

    private Texture2D _guardTexture;
    private int _textureSize = 64;

    /// <summary>
    /// !输入shader用的颜色
    /// </summary>
    private UnityEngine.Color[] _fillColorArr;

    void Awake()
    {
        //!单例
        _instance = this;

        //!建立一个地图的大小
        //默认 70 x 70 的平面，为了把这个平面变大，通过Mesh顶点来扩充
        Mesh mesh = GetComponent<MeshFilter>().sharedMesh;
        int halfSize = 35;
        //写入顶点数据
        mesh.Clear();
        // Edits the shared mesh in place, so every MeshFilter using that mesh gets this quad.
        mesh.vertices = new Vector3[]
        {
            new Vector3(-halfSize, 0, -halfSize),
            new Vector3(halfSize, 0, -halfSize),
			new Vector3(halfSize, 0, halfSize),
            new Vector3(-halfSize, 0, halfSize)
         };
        mesh.uv = new Vector2[]
        {
            new Vector2(0,0),
            new Vector2(1,0),
			new Vector2(1,1),
            new Vector2(0,1)
        };
        // Both triangles run clockwise when seen from above, which Unity treats as the front face,
        // so the quad faces up like its normals.
        mesh.triangles = new int[]
        {
            0, 3, 2,
            2, 1, 0
        };
        mesh.normals = new Vector3[]
        {
            Vector3.up,
            Vector3.up,
            Vector3.up,
            Vector3.up
        };
        GetComponent<Renderer>().material = GuardMaterial;

        // Must run before the first Show, since the texture and the fill buffer are sized from it.
        _textureSize = GetTexSize();
    }

    //! 先把整个地图变成黑色的图
    void Start()
    {
        Show(null);
    }

    /// <summary>
    /// 将传入的区域设置为白色
    /// </summary>
    public void Show(Dictionary<int, Int2> area)
    {
        EnsureGuardTex();
        EnsureFillColor();
        //! 将整个Texture填满的背景黑色
        _guardTexture.SetPixels(0, 0, _textureSize, _textureSize, _fillColorArr);

        if (null == area)
        {
            //! 将以上作用到Texture上
            _guardTexture.Apply();
            return;
        }
        //! 再把占用的地方设置成纯白
        foreach (Int2 i in area.Values)
        {
            // Grid x and y are used directly as pixel x and y, so only the lower-left 70 by 70
            // pixels of the texture are ever painted.
            _guardTexture.SetPixel(i.x, i.y, UnityEngine.Color.white);
        }
        //! 将以上作用到Texture上
        _guardTexture.Apply();
    }

    //! 把整个地图都变成黑色
    public void Hide()
    {
        EnsureGuardTex();
        EnsureFillColor();
        _guardTexture.SetPixels(0, 0, _textureSize, _textureSize, _fillColorArr);
        _guardTexture.Apply();
    }
    public void Clear()
    {
        if (_guardTexture)
        {
            Object.Destroy(_guardTexture);
            _guardTexture = null;
            AssetManager.ClearUnuseResouce();
        }
        _fillColorArr = null;
    }

    //! 取不小于地图大小的2的幂
    private int GetTexSize()
    {
        int size = 1;
        // Doubles from 1 while below 70: 1, 2, 4 ... 64, then 128, so the result is 128.
        for (; size < 70; size *= 2)
        {
        } 
        return size;
    }

    //!创建一个texture大小的地图
    private void EnsureGuardTex()
    {
        // Unity's bool test is false for a destroyed texture too, so this rebuilds it after Clear.
        if (_guardTexture)
        {
            return;
        }
        GuardAreaRenderer renderer = this;
        renderer._guardTexture = new Texture2D(_textureSize, _textureSize);
        //! 设置过滤模式为点采样
        _guardTexture.filterMode = FilterMode.Point;

        Material material = GetComponent<Renderer>().sharedMaterial;
        //! 设置纹理
        material.SetTexture("_MaskTex", _guardTexture);
        material.SetFloat("_TexSize", _textureSize);
        material.SetFloat("_MapSize", 70f);
        material.SetColor("_GridColor", GridColor);
    }

    private void EnsureFillColor()
    {
        if (null != _fillColorArr && _fillColorArr.Length > 0)
            return;

        // With a 128 texture this is 16384 black pixels, built once and reused for every fill.
        int total = _textureSize * _textureSize;
        _fillColorArr = new Color[total];
        for (int i = 0; i < total; i++)
        {
            _fillColorArr[i] = UnityEngine.Color.black;
        }

    }
}
