// Stands in for the Unity engine: renderers, materials, meshes and textures keep what is set on them and draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
		public FilterMode filterMode = FilterMode.Bilinear;
	}

	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color;
		}

		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					SetPixel(x + i, y + j, colors[j * blockWidth + i]);
		}

		public void Apply() { }
	}

	public class Material : Object
	{
		// property name (with "_ST" for a texture's offset and scale) -> value
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();

		internal Renderer owner;
		public Shader shader;
		public int renderQueue = 2000;

		// The shader's source is not compiled here.
		public Material(string contents) { shader = new Shader(); }
		public Material(Material source)
		{
			if (source == null) return;
			shader = source.shader;
			renderQueue = source.renderQueue;
			name = source.name;
			foreach (var p in source.properties) properties[p.Key] = p.Value;
		}

		public Color color
		{
			get { object c; return properties.TryGetValue("_Color", out c) ? (Color)c : Color.white; }
			set { SetColor("_Color", value); }
		}
		public Texture mainTexture { set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureScale { set { SetTextureScale("_MainTex", value); } }

		public void SetColor(string propertyName, Color value) { properties[propertyName] = value; }
		public void SetFloat(string propertyName, float value) { properties[propertyName] = value; }
		public void SetTexture(string propertyName, Texture value) { properties[propertyName] = value; }
		public void SetTextureOffset(string propertyName, Vector2 value) { properties[propertyName + "_ST.offset"] = value; }
		public void SetTextureScale(string propertyName, Vector2 value) { properties[propertyName + "_ST.scale"] = value; }
		/// <summary>
		/// Always true in this stub, while Unity returns false when the pass cannot be used and
		/// nothing should be drawn.
		/// </summary>
		public bool SetPass(int pass) { return true; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;

		// Like Unity, the first read gives this renderer its own copy of the shared material.
		public Material material
		{
			get
			{
				if (sharedMaterial == null || sharedMaterial.owner != this)
					sharedMaterial = new Material(sharedMaterial) { owner = this };
				return sharedMaterial;
			}
			set { sharedMaterial = value; }
		}

		/// <summary>
		/// The array holds only one material in this stub, while Unity gives one instanced material
		/// for each material slot.
		/// </summary>
		public Material[] materials { get { return new Material[] { material }; } }
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];

		public void Clear()
		{
			vertices = new Vector3[0];
			normals = new Vector3[0];
			uv = new Vector2[0];
			triangles = new int[0];
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;

		// Like Unity, the first read gives this filter its own mesh.
		public Mesh mesh
		{
			// A sharedMesh that is already set is returned as it is in this stub, while Unity
			// duplicates an assigned mesh on the first read.
			get { if (sharedMesh == null) sharedMesh = new Mesh(); return sharedMesh; }
			set { sharedMesh = value; }
		}
	}

	public enum FilterMode
	{
		Point = 0,
		Bilinear = 1,
		Trilinear = 2
	}
}
