// Stand-in for Unity's rendering side: renderers, materials, textures, sprites, text meshes and
// particle systems. Nothing is drawn; they hold their values. Texture2D keeps its bytes and reads
// its size from a PNG header.
namespace UnityEngine
{
	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = Color.white;
		internal Renderer owner; // the renderer this is the own copy of
		public Material() { }
		public Material(Material source) { name = source.name; mainTexture = source.mainTexture; color = source.color; }
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Material sharedMaterial;
		public string sortingLayerName = "Default";
		// Reading gives this renderer's own copy, made on first read ("<name> (Instance)");
		// setting sets the shared material, as in Unity.
		public Material material
		{
			get
			{
				if (sharedMaterial == null) return null;
				if (!ReferenceEquals(sharedMaterial.owner, this))
					sharedMaterial = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)", owner = this };
				return sharedMaterial;
			}
			set { sharedMaterial = value; }
		}
	}
	public class MeshRenderer : Renderer { }
	public class TrailRenderer : Renderer { }
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public class Sprite : Object { }

	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

	public class Texture : Object
	{
		public virtual int width => 0;
		public virtual int height => 0;
	}

	public class Texture2D : Texture
	{
		int w, h;
		public byte[] bytes;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { w = width; h = height; }
		public override int width => w;
		public override int height => h;
		// Takes the size from the PNG's IHDR chunk (bytes 16-23, big-endian).
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			w = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
			h = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			bytes = data;
			return true;
		}
	}

	public class TextMesh : Component { public string text; }

	public class ParticleSystem : Component
	{
		public float startDelay, startLifetime = 5f, time;
		public void Simulate(float t, bool withChildren, bool restart) { time = restart ? t : time + t; }
	}
}
