// Stand-in for Unity's built-in components and assets (UnityEngine): camera, renderers, 2D
// colliders and bodies, audio, textures. Not Unity's code: no rendering, no sound device.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		/// <summary>Half the view's width in world units; the view is as high as the screen's aspect makes it.</summary>
		internal const float HalfWidth = 4.8f;

		public static Camera main
		{
			get
			{
				var tagged = GameObject.FindGameObjectWithTag("MainCamera");
				return tagged != null ? tagged.GetComponent<Camera>() : (Camera)FindObjectOfType(typeof(Camera));
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 screen)
		{
			float halfHeight = HalfWidth * Screen.height / Screen.width;
			var p = transform.position;
			return new Vector3(p.x + (screen.x / Screen.width - 0.5f) * 2 * HalfWidth, p.y + (screen.y / Screen.height - 0.5f) * 2 * halfHeight, screen.z);
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		internal bool visible;
	}

	public class MeshRenderer : Renderer { }

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider { }

	public class Collider2D : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Rigidbody2D attachedRigidbody { get { return GetComponent<Rigidbody2D>(); } }
		internal virtual Rect Box() { var p = transform.position; return new Rect(p.x, p.y, 0, 0); }

		internal bool Overlaps(Collider2D other)
		{
			Rect a = Box(), b = other.Box();
			return a.x <= b.x + b.width && b.x <= a.x + a.width && a.y <= b.y + b.height && b.y <= a.y + a.height;
		}

		internal bool Contains(Vector2 p) { var a = Box(); return p.x >= a.x && p.x <= a.x + a.width && p.y >= a.y && p.y <= a.y + a.height; }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		public Vector2 offset;

		internal override Rect Box()
		{
			var s = transform.lossyScale;
			float w = Math.Abs(size.x * s.x), h = Math.Abs(size.y * s.y);
			var c = transform.position + Vector3.Scale(s, offset);
			return new Rect(c.x - w / 2, c.y - h / 2, w, h);
		}
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float mass = 1;
		public float angularDrag = 0.05f;
		public float gravityScale = 1;

		/// <summary>The force acts over one frame step: velocity changes by force / mass * step.</summary>
		public void AddForceAtPosition(Vector2 force, Vector2 position) { velocity += force / mass * World.FrameTime; }
	}

	public class AudioClip : Object
	{
		public float length;
	}

	/// <summary>Keeps what plays: a clip plays for its length, or until stopped when it loops.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		double startedAt = -1;

		public bool isPlaying { get { return startedAt >= 0 && clip != null && (loop || World.realtime - startedAt < clip.length); } }

		public void Play()
		{
			startedAt = World.realtime;
			Debug.Log("Audio play " + (clip == null ? "null" : clip.name));
		}

		public void Stop() { startedAt = -1; }
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		/// <summary>Takes the width and height from a PNG or JPEG header; other data answers false.</summary>
		public bool LoadImage(byte[] bytes)
		{
			Func<int, int> u16 = i => bytes[i] << 8 | bytes[i + 1];
			if (bytes.Length >= 24 && bytes[0] == 0x89 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G')
				return Load(u16(16) << 16 | u16(18), u16(20) << 16 | u16(22));
			for (int i = 2; bytes.Length > 3 && bytes[0] == 0xFF && bytes[1] == 0xD8 && i + 8 < bytes.Length && bytes[i] == 0xFF; i += 2 + u16(i + 2))
			{
				int marker = bytes[i + 1];
				// Start-of-frame markers hold precision, height and width; C4, C8 and CC are not frames.
				if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
					return Load(u16(i + 7), u16(i + 5));
			}
			return false;
		}

		bool Load(int width, int height)
		{
			this.width = width;
			this.height = height;
			return true;
		}
	}

	public class TextAsset : Object
	{
		public string text;
	}
}
