// Stands in for Unity's rendering types (Renderer, Mesh, Material, Shader, Texture, Camera, ParticleSystem, GUI types): they hold their state; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		[SerializeField] bool m_Enabled = true;
		[SerializeField] Material m_Material;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

		// As in Unity, reading the material gives one (made on first use when none was set).
		public Material material
		{
			// Unity copies the shared material on the first read, but this returns the stored
			// material itself, uncopied.
			get
			{
				if (m_Material == null)
					m_Material = new Material((Shader)null);
				return m_Material;
			}
			set { m_Material = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices;
		public Vector2[] uv;
		public int[] triangles;
	}

	public class Material : Object
	{
		readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();

		public Material(Shader shader)
		{
			this.shader = shader;
			m_Name = shader != null ? shader.name : "Default-Material";
		}

		public Material(Material source) : this(source.shader)
		{
			m_Textures = new Dictionary<string, Texture>(source.m_Textures);
		}

		public Shader shader { get; set; }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public void SetTexture(string propertyName, Texture texture) { m_Textures[propertyName] = texture; }

		public Texture GetTexture(string propertyName)
		{
			Texture texture;
			return m_Textures.TryGetValue(propertyName, out texture) ? texture : null;
		}
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

		/// <summary>
		/// Unity returns null for a shader it cannot find, but here any name gives a shader, one
		/// per name.
		/// </summary>
		public static Shader Find(string name)
		{
			Shader shader;
			if (!s_Shaders.TryGetValue(name, out shader))
			{
				shader = new Shader();
				shader.m_Name = name;
				s_Shaders[name] = shader;
			}
			return shader;
		}
	}

	public class Texture : Object { }

	public class Texture2D : Texture { }

	public class GUITexture : Behaviour { }

	public class GUIStyle { }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
	}

	public class ParticleSystem : Component
	{
		[SerializeField] bool m_Playing;
		[SerializeField] int m_Emitted;

		public bool isPlaying { get { return m_Playing; } }

		public void Play() { m_Playing = true; }
		public void Emit(int count) { m_Emitted += count; }
	}
}
