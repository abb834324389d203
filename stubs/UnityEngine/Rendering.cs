// Stand-in for the Unity engine: cameras, textures held as pixels, GL quads, materials, renderers
// and meshes. Nothing is drawn to a screen; GL and Blit write into render textures.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, Default = 7 }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum FilterMode { Point, Bilinear, Trilinear }

	public class Camera : Behaviour
	{
		public RenderTexture targetTexture;
		public Rect rect = new Rect(0, 0, 1, 1);
		public float depth;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public bool orthographic;
		public float orthographicSize = 5;
		public float fieldOfView = 60;
		public float near = 0.3f, far = 1000f;

		public static Camera main
		{
			get { return Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); }
		}
		int TargetWidth { get { return targetTexture ? targetTexture.width : Screen.width; } }
		int TargetHeight { get { return targetTexture ? targetTexture.height : Screen.height; } }
		public int pixelWidth { get { return (int)(rect.width * TargetWidth); } }
		public int pixelHeight { get { return (int)(rect.height * TargetHeight); } }
		public float aspect { get { return pixelWidth / (float)pixelHeight; } }
		float HalfHeight(float distance) { return orthographic ? orthographicSize : distance * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); }

		public Ray ScreenPointToRay(Vector3 screen)
		{
			float vx = (screen.x - rect.x * TargetWidth) / pixelWidth * 2 - 1;
			float vy = (screen.y - rect.y * TargetHeight) / pixelHeight * 2 - 1;
			float h = HalfHeight(1);
			Vector3 side = transform.right * (vx * h * aspect) + transform.up * (vy * h);
			return orthographic ? new Ray(transform.position + side, transform.forward) : new Ray(transform.position, transform.forward + side);
		}

		public Vector3 WorldToViewportPoint(Vector3 world)
		{
			Vector3 d = Quaternion.Inverse(transform.rotation) * (world - transform.position);
			float h = HalfHeight(d.z);
			return new Vector3((d.x / (h * aspect) + 1) / 2, (d.y / h + 1) / 2, d.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			Vector3 v = WorldToViewportPoint(world);
			return new Vector3(rect.x * TargetWidth + v.x * pixelWidth, rect.y * TargetHeight + v.y * pixelHeight, v.z);
		}
	}

	public class Texture : Object
	{
		internal Color[] pixels;
		int w, h;
		public TextureWrapMode wrapMode;
		public FilterMode filterMode = FilterMode.Bilinear;
		internal Texture(int width, int height) { w = width; h = height; pixels = new Color[width * height]; }
		public int width { get { return w; } }
		public int height { get { return h; } }
		public int GetNativeTextureID() { return instanceId; }
		// Row 0 is the bottom row, as in Unity.
		public Color GetPixel(int x, int y) { return pixels[Math.Min(Math.Max(y, 0), h - 1) * w + Math.Min(Math.Max(x, 0), w - 1)]; }
		internal void Fill(int x0, int y0, int x1, int y1, Color c)
		{
			for (int y = Math.Max(y0, 0); y < Math.Min(y1, h); y++)
				for (int x = Math.Max(x0, 0); x < Math.Min(x1, w); x++) pixels[y * w + x] = c;
		}
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) : base(width, height) { }
		/// <summary>
		/// Format and mipmap are ignored and every texture holds full Color pixels, where Unity
		/// stores the given format.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : base(width, height) { }
		/// <summary>
		/// Empty because the pixel array is the only copy; in Unity this uploads the changed pixels
		/// to the GPU.
		/// </summary>
		public void Apply() { }

		public void ReadPixels(Rect source, int destX, int destY)
		{
			// A null active texture throws here, while Unity reads from the screen in that case.
			RenderTexture src = RenderTexture.active;
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
					if (destX + x < width && destY + y < height)
						pixels[(destY + y) * width + destX + x] = src.GetPixel((int)source.x + x, (int)source.y + y);
		}

		public byte[] EncodeToPNG()
		{
			var rgba = new byte[width * height * 4];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					Color32 c = pixels[(height - 1 - y) * width + x];
					int i = (y * width + x) * 4;
					rgba[i] = c.r; rgba[i + 1] = c.g; rgba[i + 2] = c.b; rgba[i + 3] = c.a;
				}
			var ms = new MemoryStream();
			new StbImageWriteSharp.ImageWriter().WritePng(rgba, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
			return ms.ToArray();
		}

		internal static Texture2D FromPNG(byte[] data)
		{
			var img = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
			var tex = new Texture2D(img.Width, img.Height);
			for (int y = 0; y < img.Height; y++)
				for (int x = 0; x < img.Width; x++)
				{
					int i = (y * img.Width + x) * 4;
					tex.pixels[(img.Height - 1 - y) * img.Width + x] = new Color32(img.Data[i], img.Data[i + 1], img.Data[i + 2], img.Data[i + 3]);
				}
			return tex;
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format = RenderTextureFormat.Default) : base(width, height) { }
		public bool Create() { return true; }
		/// <summary>
		/// Always a new texture here, and ReleaseTemporary does nothing; Unity pools temporaries
		/// and reuses them.
		/// </summary>
		public static RenderTexture GetTemporary(int width, int height) { return new RenderTexture(width, height, 0); }
		public static void ReleaseTemporary(RenderTexture temp) { }
	}

	public static class Graphics
	{
		// Copies with nearest sampling, scaling to the destination's size.
		public static void Blit(Texture source, RenderTexture dest)
		{
			// Unlike Unity, this Blit leaves RenderTexture.active unchanged and ignores the
			// source's filter mode.
			for (int y = 0; y < dest.height; y++)
				for (int x = 0; x < dest.width; x++)
					dest.pixels[y * dest.width + x] = source.GetPixel(x * source.width / dest.width, y * source.height / dest.height);
		}
	}

	public static class GL
	{
		public const int QUADS = 7;
		static Color colour = new UnityEngine.Color(1, 1, 1);
		static System.Collections.Generic.List<Vector3> vertices = new System.Collections.Generic.List<Vector3>();

		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void LoadOrtho() { }
		public static void InvalidateState() { }
		/// <summary>
		/// The mode is ignored and vertices always form quads, while Unity also draws lines and
		/// triangles.
		/// </summary>
		public static void Begin(int mode) { vertices.Clear(); }
		public static void Color(UnityEngine.Color c) { colour = c; }
		/// <summary>
		/// Texture coordinates are dropped, so quads are filled with the flat colour instead of
		/// sampling the material as Unity does.
		/// </summary>
		public static void TexCoord2(float x, float y) { }
		public static void Vertex3(float x, float y, float z) { vertices.Add(new Vector3(x, y, z)); }

		// Fills each quad's pixels (centres inside it, 0..1 ortho space) in the active render texture.
		public static void End()
		{
			RenderTexture rt = RenderTexture.active;
			for (int q = 0; rt != null && q + 3 < vertices.Count; q += 4)
			{
				var quad = vertices.Skip(q).Take(4).ToList();
				float x0 = quad.Min(v => v.x) * rt.width, x1 = quad.Max(v => v.x) * rt.width;
				float y0 = quad.Min(v => v.y) * rt.height, y1 = quad.Max(v => v.y) * rt.height;
				rt.Fill((int)Math.Ceiling(x0 - 0.5f), (int)Math.Ceiling(y0 - 0.5f), (int)Math.Ceiling(x1 - 0.5f), (int)Math.Ceiling(y1 - 0.5f), colour);
			}
			vertices.Clear();
		}

		public static void Clear(bool clearDepth, bool clearColor, UnityEngine.Color backgroundColor)
		{
			RenderTexture rt = RenderTexture.active;
			if (clearColor && rt != null) rt.Fill(0, 0, rt.width, rt.height, backgroundColor);
		}
	}

	public class Shader : Object
	{
		/// <summary>
		/// Never null here; Unity's Shader.Find gives null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		System.Collections.Generic.Dictionary<string, Texture> textures = new System.Collections.Generic.Dictionary<string, Texture>();
		System.Collections.Generic.Dictionary<string, float> floats = new System.Collections.Generic.Dictionary<string, float>();

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			shader = source.shader;
			color = source.color;
			name = source.name;
			textures = new System.Collections.Generic.Dictionary<string, Texture>(source.textures);
			floats = new System.Collections.Generic.Dictionary<string, float>(source.floats);
		}
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { Texture t; return textures.TryGetValue(propertyName, out t) ? t : null; }
		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		/// <summary>
		/// Fixed at one pass, and SetPass always succeeds; in Unity both depend on the shader.
		/// </summary>
		public int passCount { get { return 1; } }
		public bool SetPass(int pass) { return true; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] materials = new Material[0];
		[NonSerialized] bool ownCopy;

		public Material[] sharedMaterials { get { return materials; } set { materials = value; ownCopy = false; } }
		public Material sharedMaterial
		{
			get { return materials.Length > 0 ? materials[0] : null; }
			set { sharedMaterials = new[] { value }; }
		}
		// The renderer's own copy on first use, as in Unity.
		public Material material
		{
			get
			{
				if (!ownCopy)
				{
					Material source = sharedMaterial;
					// The copy keeps the source's name, whereas Unity's copy has " (Instance)"
					// added to its name.
					sharedMaterial = source != null ? new Material(source) : new Material((Shader)null);
					ownCopy = true;
				}
				return materials[0];
			}
			set { sharedMaterial = value; ownCopy = true; }
		}
		// A unit box at the object, scaled as the object is.
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
	}

	public class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Bounds bounds;
		public Vector3[] vertices
		{
			get { return (Vector3[])verts.Clone(); }
			set
			{
				verts = (Vector3[])value.Clone();
				bounds = new Bounds(verts.Length > 0 ? verts[0] : Vector3.zero, Vector3.zero);
				foreach (Vector3 v in verts) bounds.Encapsulate(v);
			}
		}
	}

	public class MeshFilter : Component
	{
		[NonSerialized] Mesh own;
		public Mesh sharedMesh;
		// The filter's own copy on first use, as in Unity.
		public Mesh mesh
		{
			get
			{
				if (own == null && sharedMesh != null)
				{
					own = new Mesh { name = sharedMesh.name + " Instance", vertices = sharedMesh.vertices, uv = (Vector2[])sharedMesh.uv.Clone() };
					sharedMesh = own;
				}
				return own;
			}
			set { own = sharedMesh = value; }
		}
	}
}
