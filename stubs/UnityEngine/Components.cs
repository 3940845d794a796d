// Stand-in for Unity's camera, renderers, art, animation, sound and UI components: they keep the
// values the game's scripts set and read; nothing is drawn or heard.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		const float nearClipPlane = 0.3f;
		const float farClipPlane = 1000f;

		public float orthographicSize = 5f;

		public static Camera main {
			get {
				foreach (Component c in Engine.components) {
					if (c is Camera cam && cam.tag == "MainCamera" && cam.gameObject.activeInHierarchy) {
						return cam;
					}
				}
				return null;
			}
		}

		float halfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

		internal Bounds ViewBounds()
		{
			Vector3 p = transform.position;
			return new Bounds(new Vector3(p.x, p.y, p.z + (nearClipPlane + farClipPlane) * 0.5f),
				new Vector3(halfWidth * 2f, orthographicSize * 2f, farClipPlane - nearClipPlane));
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			// Treats the camera as orthographic and unrotated here and in ViewportToWorldPoint,
			// unlike Unity, which also applies the camera's rotation and, for a perspective
			// camera, its projection.
			Vector3 p = transform.position;
			return new Vector3((position.x - p.x + halfWidth) / (2f * halfWidth),
				(position.y - p.y + orthographicSize) / (2f * orthographicSize), position.z - p.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector3 p = transform.position;
			return new Vector3(p.x - halfWidth + position.x * 2f * halfWidth,
				p.y - orthographicSize + position.y * 2f * orthographicSize, p.z + position.z);
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;

		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		/// <summary>Active, enabled, and its bounds overlap the main camera's view.</summary>
		public bool isVisible {
			get {
				// Only the main camera's view counts here, and nothing needs to be drawn, whereas
				// Unity reports a renderer visible to any camera that draws it, the editor's Scene
				// view included.
				Camera cam = Camera.main;
				if (!enabled || !gameObject.activeInHierarchy || cam == null) {
					return false;
				}
				Bounds v = cam.ViewBounds(), b = bounds;
				return b.max.x >= v.min.x && b.min.x <= v.max.x && b.max.y >= v.min.y && b.min.y <= v.max.y;
			}
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;

		/// <summary>The sprite's size times the scale, placed by the sprite's pivot (centred by default).</summary>
		public override Bounds bounds {
			get {
				if (sprite == null) {
					return base.bounds;
				}
				Vector3 s = transform.lossyScale;
				Vector3 size = new Vector3(Math.Abs(sprite.size.x * s.x), Math.Abs(sprite.size.y * s.y), 0f);
				Vector3 shift = new Vector3((0.5f - sprite.pivot.x) * size.x, (0.5f - sprite.pivot.y) * size.y, 0f);
				return new Bounds(transform.position + shift, size);
			}
		}
	}

	public class TrailRenderer : Renderer
	{
		public bool autodestruct;
	}

	public class Sprite : Object
	{
		internal Vector2 size;
		internal Vector2 pivot;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return Create(texture, rect, pivot, 100f);
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite { size = new Vector2(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit), pivot = pivot };
		}
	}

	public enum TextureFormat { RGB24, RGBA32 }

	public class Texture2D : Object
	{
		public int width { get; private set; }
		public int height { get; private set; }
		byte[] _pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			this.width = width;
			this.height = height;
			// Keeps three bytes per pixel whatever the format and ignores mipChain, so even the
			// RGBA32 default holds no alpha, unlike Unity.
			_pixels = new byte[width * height * 3];
		}

		/// <summary>Nothing is drawn, so the screen's pixels read back blank.</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			Array.Clear(_pixels, 0, _pixels.Length);
		}

		public void Apply() { }

		/// <summary>A real PNG (8-bit RGB) of the texture's pixels.</summary>
		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true)) {
				for (int y = 0; y < height; y++) {
					z.WriteByte(0);
					z.Write(_pixels, y * width * 3, width * 3);
				}
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			WriteInt(header, 0, width);
			WriteInt(header, 4, height);
			header[8] = 8;
			header[9] = 2;
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void WriteInt(byte[] b, int at, int v)
		{
			b[at] = (byte)(v >> 24);
			b[at + 1] = (byte)(v >> 16);
			b[at + 2] = (byte)(v >> 8);
			b[at + 3] = (byte)v;
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] b = new byte[data.Length + 12];
			WriteInt(b, 0, data.Length);
			for (int i = 0; i < 4; i++) {
				b[4 + i] = (byte)type[i];
			}
			Array.Copy(data, 0, b, 8, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < data.Length + 8; i++) {
				crc ^= b[i];
				for (int k = 0; k < 8; k++) {
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
				}
			}
			WriteInt(b, data.Length + 8, (int)~crc);
			s.Write(b, 0, b.Length);
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class Font : Object
	{
		public Font(string name) { this.name = name; }
	}

	public struct AnimatorStateInfo
	{
		internal string state;
		public float normalizedTime;

		public bool IsName(string name) { return state == name; }
	}

	/// <summary>Plays named states; every clip lasts one second, so normalizedTime grows by deltaTime × speed.</summary>
	public class Animator : Behaviour
	{
		public float speed = 1f;
		internal float normalizedTime;

		/// <summary>The state playing now (host side: Unity shows it in the editor).</summary>
		public string stateName { get; private set; } = "";

		/// <summary>Playing the state already playing keeps its time, as in Unity.</summary>
		public void Play(string stateName)
		{
			Play(stateName, -1, float.NegativeInfinity);
		}

		public void Play(string stateName, int layer, float normalizedTime)
		{
			if (float.IsNegativeInfinity(normalizedTime)) {
				normalizedTime = stateName == this.stateName ? this.normalizedTime : 0f;
			}
			this.stateName = stateName;
			this.normalizedTime = normalizedTime;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { state = stateName, normalizedTime = normalizedTime };
		}

		public bool IsInTransition(int layerIndex)
		{
			// Always false in this stub; Unity answers true while the layer blends from one state
			// into another.
			return false;
		}
	}

	public class AudioSource : Behaviour
	{
		float _volume = 1f;

		public bool isPlaying { get; private set; }

		public float volume {
			get { return _volume; }
			set { _volume = Mathf.Clamp01(value); }
		}

		public void Play() { isPlaying = true; }
		public void Pause() { isPlaying = false; }
		public void Stop() { isPlaying = false; }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Font font;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Button : Behaviour
	{
		Image _image;

		public Image image {
			get { return _image != null ? _image : GetComponent<Image>(); }
			set { _image = value; }
		}
	}
}
