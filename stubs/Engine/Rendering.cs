// Stand-in for the Unity engine, written for this project from the game's calls (not the engine's code):
// renderers, materials, textures, meshes, text meshes, particles, flares, GUI and GL. They keep state; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Rendering types keep only the values scripts set, and two lookups differ from Unity: finding
	/// a shader never fails, and a mesh filter hands out its shared mesh.
	/// </summary>
	public class Shader : Object
	{
		/// <summary>
		/// Any name yields a new shader, so this stub never returns null, unlike Unity, which
		/// returns null when no shader has that name.
		/// </summary>
		public static Shader Find(string name)
		{
			Shader s = new Shader();
			s.name = name;
			return s;
		}
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		public Texture2D()
		{
		}
	}

	/// <summary>A shader and its named colours, floats and textures.</summary>
	public class Material : Object
	{
		#region Public.
		public Material(Shader shader)
		{
			_shader = shader;
			name = shader == null ? "Material" : shader.name;
		}

		public Material(Material source)
		{
			_shader = source._shader;
			name = source.name;
			_colors = new Dictionary<string, Color>(source._colors);
			_floats = new Dictionary<string, float>(source._floats);
			_textures = new Dictionary<string, Texture>(source._textures);
		}

		public void SetColor(string propertyName, Color color)
		{
			_colors[propertyName] = color;
		}

		public void SetFloat(string propertyName, float value)
		{
			_floats[propertyName] = value;
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			_textures[propertyName] = texture;
		}

		public Texture GetTexture(string propertyName)
		{
			Texture t;
			return _textures.TryGetValue(propertyName, out t) ? t : null;
		}
		#endregion

		#region Private.
		private Shader _shader;
		private Dictionary<string, Color> _colors = new Dictionary<string, Color>();
		private Dictionary<string, float> _floats = new Dictionary<string, float>();
		private Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();
		#endregion
	}

	/// <summary>Draws (here: keeps) a material; material gives this renderer's own copy.</summary>
	public class Renderer : Component
	{
		#region Public.
		public bool enabled
		{
			get { return _enabled; }
			set { _enabled = value; }
		}

		public Material sharedMaterial
		{
			get { return _sharedMaterial; }
			set
			{
				_sharedMaterial = value;
				_instanced = false;
			}
		}

		/// <summary>First use copies the shared material (or makes a blank one) for this renderer alone.</summary>
		public Material material
		{
			get
			{
				if (!_instanced)
				{
					Material m = _sharedMaterial != null ? new Material(_sharedMaterial) : new Material((Shader)null);
					m.name = m.name + " (Instance)";
					_sharedMaterial = m;
					_instanced = true;
				}
				return _sharedMaterial;
			}
			set
			{
				_sharedMaterial = value;
				_instanced = true;
			}
		}

		/// <summary>World box: the mesh's box through the transform, else a unit box.</summary>
		public Bounds bounds
		{
			get
			{
				MeshFilter mf = GetComponent<MeshFilter>();
				Bounds local = mf != null && mf.sharedMesh != null ? mf.sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.one);
				Transform t = transform;
				Vector3 lo = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
				Vector3 hi = -lo;
				for (int i = 0; i < 8; i++)
				{
					Vector3 e = local.extents;
					Vector3 p = t.TransformPoint(local.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z));
					lo = new Vector3(Math.Min(lo.x, p.x), Math.Min(lo.y, p.y), Math.Min(lo.z, p.z));
					hi = new Vector3(Math.Max(hi.x, p.x), Math.Max(hi.y, p.y), Math.Max(hi.z, p.z));
				}
				return new Bounds((lo + hi) * 0.5f, hi - lo);
			}
		}
		#endregion

		#region Private.
		[SerializeField]
		private bool _enabled = true;
		[SerializeField]
		private Material _sharedMaterial;
		private bool _instanced;
		#endregion
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Mesh : Object
	{
		public Bounds bounds
		{
			get { return _bounds; }
			set { _bounds = value; }
		}

		private Bounds _bounds = new Bounds(Vector3.zero, Vector3.one);
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh
		{
			get { return _sharedMesh; }
		}

		/// <summary>
		/// Reading mesh returns the shared mesh itself, unlike Unity, which first copies it so that
		/// later edits touch only this filter.
		/// </summary>
		public Mesh mesh
		{
			get { return _sharedMesh; }
			set { _sharedMesh = value; }
		}

		[SerializeField]
		private Mesh _sharedMesh;
	}

	public class TextMesh : Component
	{
		public string text
		{
			get { return _text; }
			set { _text = value; }
		}

		[SerializeField]
		private string _text = "";
	}

	/// <summary>Keeps whether it plays and emits.</summary>
	public class ParticleSystem : Component
	{
		#region Public.
		public bool enableEmission
		{
			get { return _enableEmission; }
			set { _enableEmission = value; }
		}

		public bool playOnAwake
		{
			get { return _playOnAwake; }
			set { _playOnAwake = value; }
		}

		public bool isPlaying
		{
			get { return _playing; }
		}

		/// <summary>Also plays the particle systems below it.</summary>
		public void Play()
		{
			foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
			{
				ps._playing = true;
			}
		}

		public void Stop()
		{
			foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
			{
				ps._playing = false;
			}
		}
		#endregion

		#region Private.
		[SerializeField]
		private bool _enableEmission = true;
		[SerializeField]
		private bool _playOnAwake = true;
		private bool _playing;

		internal override void EngineAwake()
		{
			_playing = _playOnAwake;
		}
		#endregion
	}

	public class LensFlare : Behaviour
	{
	}

	public class GUIStyleState
	{
		public Color textColor { get; set; }
	}

	public class GUIStyle
	{
		public GUIStyleState normal { get; } = new GUIStyleState();
		public int fontSize { get; set; }
	}

	/// <summary>Immediate GUI: a label is recorded, not drawn.</summary>
	public static class GUI
	{
		public static void Label(Rect position, string text, GUIStyle style)
		{
			_lastLabel = text;
		}

		internal static string _lastLabel;
	}

	public static class GL
	{
		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor)
		{
			_clearColor = backgroundColor;
		}

		internal static Color _clearColor = Color.black;
	}
}
