// Stand-in for Unity's rendering components and materials: they hold the values the game sets and reads.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

		/// <summary>
		/// Any name gives a shader here, made on first use and then cached by name, where Unity
		/// returns null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name)
		{
			Shader s;
			if (!shaders.TryGetValue(name, out s))
			{
				s = new Shader { name = name };
				shaders[name] = s;
			}
			return s;
		}
	}

	public class Material : Object
	{
		public Shader shader;
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Material(Shader shader)
		{
			this.shader = shader;
			name = string.Empty;
		}

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			textures = new Dictionary<string, Texture>(source.textures);
			colors = new Dictionary<string, Color>(source.colors);
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			textures[propertyName] = texture;
		}

		public Texture GetTexture(string propertyName)
		{
			Texture t;
			return textures.TryGetValue(propertyName, out t) ? t : null;
		}

		public void SetColor(string propertyName, Color c)
		{
			colors[propertyName] = c;
		}

		public Color GetColor(string propertyName)
		{
			Color c;
			return colors.TryGetValue(propertyName, out c) ? c : Color.white;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		bool instanced;

		// Reading it gives this renderer its own copy of the shared material, as Unity does.
		public Material material
		{
			get
			{
				if (!instanced)
				{
					sharedMaterial = sharedMaterial != null ? new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" } : new Material(Shader.Find("Diffuse"));
					instanced = true;
				}
				return sharedMaterial;
			}
			set
			{
				sharedMaterial = value;
				instanced = true;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public bool orthographic = true;

		/// <summary>
		/// The aspect always follows the screen here and cannot be set, where Unity lets a camera's
		/// aspect be assigned.
		/// </summary>
		public float aspect
		{
			get { return (float)Screen.width / Screen.height; }
		}
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
		public Color color = Color.white;
		public int fontSize;
		public float characterSize = 1f;
		public TextAnchor anchor;
	}

	public class GUIText : Behaviour
	{
		public string text = string.Empty;
		public int fontSize;
		public TextAnchor anchor;
	}
}
