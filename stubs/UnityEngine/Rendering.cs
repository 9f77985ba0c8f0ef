// Stand-in for Unity's rendering types (Camera, renderers, lights, particles, textures, materials, meshes, Gizmos): they keep state and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum LightShadows { None = 0, Hard = 1, Soft = 2 }
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, orthographicSize = 5f, depth, nearClipPlane = 0.3f, farClipPlane = 1000f;
		public bool orthographic;
		public int cullingMask = -1;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0);
		public RenderTexture targetTexture;

		public static Camera[] allCameras
		{
			get
			{
				var list = new List<Camera>();
				foreach (Camera c in FindObjectsOfType(typeof(Camera)))
					if (c.enabled && c.gameObject.activeInHierarchy) list.Add(c);
				return list.ToArray();
			}
		}
		/// <summary>The first enabled camera tagged "MainCamera".</summary>
		public static Camera main { get { foreach (var c in allCameras) if (c.tag == "MainCamera") return c; return null; } }

		public int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
		public int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;
		public float aspect => pixelWidth / (float)pixelHeight;
		public void Render() { }

		float HalfHeight(float dist) => orthographic ? orthographicSize : dist * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			var l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float hh = HalfHeight(l.z);
			return new Vector3(0.5f + l.x / (hh * aspect) * 0.5f, 0.5f + l.y / hh * 0.5f, l.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float hh = HalfHeight(v.z);
			return transform.position + transform.rotation * new Vector3((v.x - 0.5f) * 2 * hh * aspect, (v.y - 0.5f) * 2 * hh, v.z);
		}
		public Vector3 ScreenToViewportPoint(Vector3 s) => new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z);
		public Vector3 ViewportToScreenPoint(Vector3 v) => new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
		public Vector3 WorldToScreenPoint(Vector3 p) => ViewportToScreenPoint(WorldToViewportPoint(p));
		public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(ScreenToViewportPoint(s));
		public Ray ViewportPointToRay(Vector3 v)
		{
			var near = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
			var dir = orthographic ? transform.rotation * Vector3.forward : ViewportToWorldPoint(new Vector3(v.x, v.y, 1)) - transform.position;
			return new Ray(near, dir);
		}
		public Ray ScreenPointToRay(Vector3 s) => ViewportPointToRay(ScreenToViewportPoint(s));
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = new Material[0];
		public Material sharedMaterial
		{
			get => sharedMaterials.Length > 0 ? sharedMaterials[0] : null;
			set { var a = sharedMaterials.Length > 0 ? (Material[])sharedMaterials.Clone() : new Material[1]; a[0] = value; sharedMaterials = a; }
		}
		/// <summary>Like Unity: the first read gives this renderer its own copies of the shared materials.</summary>
		public Material material
		{
			get
			{
				if (sharedMaterial == null || sharedMaterial._owner != this)
					sharedMaterials = Array.ConvertAll(sharedMaterials.Length > 0 ? sharedMaterials : new Material[1], m => new Material(m) { _owner = this });
				return sharedMaterials[0];
			}
			set => sharedMaterial = value;
		}
		public Material[] materials { get { _ = material; return sharedMaterials; } set => sharedMaterials = value; }
		/// <summary>
		/// Bounds come from position and local scale only, ignoring mesh, rotation and parent
		/// scale. Unity gives the world bounds of the rendered mesh.
		/// </summary>
		public Bounds bounds => new Bounds(transform.position, transform.localScale);
		/// <summary>
		/// Unity's isVisible is true only when some camera renders the object. Here it needs only
		/// the renderer enabled and its GameObject active.
		/// </summary>
		public bool isVisible => enabled && gameObject.activeInHierarchy;
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
	}

	public class TrailRenderer : Renderer
	{
		public float time = 5f, startWidth = 1f, endWidth = 1f;
		public void Clear() { }
	}

	public class Light : Behaviour
	{
		public LightShadows shadows;
		public float intensity = 1f;
		public Color color = Color.white;
	}

	public class ParticleSystem : Component
	{
		public Color startColor = Color.white;
		public bool isPlaying { get; private set; }
		public bool isPaused { get; private set; }
		public bool isStopped => !isPlaying && !isPaused;
		public void Play(bool withChildren = true) { isPlaying = true; isPaused = false; }
		public void Pause(bool withChildren = true) { if (isPlaying) { isPlaying = false; isPaused = true; } }
		public void Stop(bool withChildren = true) { isPlaying = false; isPaused = false; }
		public void Clear(bool withChildren = true) { }
		public void Emit(int count) { }
	}

	public class Texture : Object
	{
		protected int _width, _height;
		public virtual int width { get => _width; set => _width = value; }
		public virtual int height { get => _height; set => _height = value; }
	}

	public class Texture2D : Texture
	{
		Color[] _pixels;
		byte[] _data;
		public TextureFormat format = TextureFormat.RGBA32;
		public Texture2D() : this(2, 2) { }
		public Texture2D(int width, int height) { _width = width; _height = height; _pixels = new Color[width * height]; }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { this.format = format; }
		public void SetPixels(Color[] colors) => _pixels = (Color[])colors.Clone();
		public Color[] GetPixels() => (Color[])_pixels.Clone();
		public void SetPixel(int x, int y, Color c) => _pixels[y * _width + x] = c;
		public Color GetPixel(int x, int y) => _pixels[y * _width + x];
		public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) { }
		public void ReadPixels(Rect source, int destX, int destY) { }
		/// <summary>Keeps the bytes; a PNG gives its size.</summary>
		public bool LoadImage(byte[] data)
		{
			_data = data;
			// Only the PNG header is read, for the size, and the pixels reset to defaults. Unity
			// decodes PNG or JPEG pixels and returns false on data it can't load.
			if (data != null && data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P')
			{
				_width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
				_height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
				_pixels = new Color[_width * _height];
			}
			return true;
		}
		/// <summary>
		/// Gives back the bytes passed to LoadImage, or null, not the pixel data that Unity
		/// returns.
		/// </summary>
		public byte[] GetRawTextureData() => _data;
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		public int depth;
		bool _created;
		public RenderTexture(int width, int height, int depth) { _width = width; _height = height; this.depth = depth; }
		public bool Create() => _created = true;
		public bool IsCreated() => _created;
		public void Release() => _created = false;
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) =>
			new Sprite { texture = texture, rect = rect, pivot = pivot };
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new Shader. Unity returns null when no shader of that name is found.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> _props = new Dictionary<string, object>();
		public Shader shader;
		internal Renderer _owner;
		public Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { if (source == null) return; name = source.name; shader = source.shader; foreach (var p in source._props) _props[p.Key] = p.Value; }
		T Get<T>(string n, T d) => _props.TryGetValue(n, out var v) ? (T)v : d;
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public void SetColor(string n, Color c) => _props[n] = c;
		public Color GetColor(string n) => Get(n, Color.white);
		public void SetFloat(string n, float f) => _props[n] = f;
		public float GetFloat(string n) => Get(n, 0f);
		public void SetTexture(string n, Texture t) => _props[n] = t;
		public Texture GetTexture(string n) => Get<Texture>(n, null);
	}

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public int[] triangles { get; set; } = new int[0];
		public Bounds bounds { get; set; }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		/// <summary>
		/// Returns the shared mesh itself, creating an empty one if unset. Unity's getter gives
		/// this filter its own copy of the shared mesh.
		/// </summary>
		public Mesh mesh { get => sharedMesh ??= new Mesh(); set => sharedMesh = value; }
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}
}
