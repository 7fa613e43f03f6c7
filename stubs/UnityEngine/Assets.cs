// Stand-in for the Unity engine: assets read from the files under Resources/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture { }

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class AudioClip : Object
	{
		public float length { get; internal set; }
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader of that name in this stub, unlike Unity, where Shader.Find
		/// gives null when no shader has that name.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		private readonly Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();
		private readonly Dictionary<string, Vector2> _offsets = new Dictionary<string, Vector2>();
		private readonly Dictionary<string, Vector2> _scales = new Dictionary<string, Vector2>();

		public Shader shader;

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader == null ? string.Empty : shader.name;
		}

		/// <summary>A copy of another material, as Renderer.material makes.</summary>
		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			_textures = new Dictionary<string, Texture>(source._textures);
			_offsets = new Dictionary<string, Vector2>(source._offsets);
			_scales = new Dictionary<string, Vector2>(source._scales);
		}

		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public void SetTexture(string propertyName, Texture texture) { _textures[propertyName] = texture; }

		public Texture GetTexture(string propertyName)
		{
			Texture t;
			return _textures.TryGetValue(propertyName, out t) ? t : null;
		}

		public void SetTextureOffset(string propertyName, Vector2 offset) { _offsets[propertyName] = offset; }
		public void SetTextureScale(string propertyName, Vector2 scale) { _scales[propertyName] = scale; }

		public Vector2 GetTextureOffset(string propertyName)
		{
			Vector2 v;
			return _offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero;
		}

		public Vector2 GetTextureScale(string propertyName)
		{
			Vector2 v;
			return _scales.TryGetValue(propertyName, out v) ? v : new Vector2(1, 1);
		}
	}

	/// <summary>
	/// Loads the files under Resources/ by path without extension: .png a Texture2D, .wav an
	/// AudioClip, .xml and .txt a TextAsset, .mat a Material, .guiskin a GUISkin. A path gives the
	/// same asset each time; a missing one gives null.
	/// </summary>
	public static class Resources
	{
		private static readonly string[] Extensions = { ".png", ".wav", ".xml", ".txt", ".mat", ".guiskin" };
		private static readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();

		private static string Root { get { return Path.Combine(Application.dataPath, "Resources"); } }

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			foreach (string ext in Extensions)
			{
				string file = Path.Combine(Root, path + ext);
				if (File.Exists(file))
				{
					Object asset = LoadFile(file);
					if (systemTypeInstance.IsInstanceOfType(asset))
						return asset;
				}
			}
			return null;
		}

		/// <summary>Every asset of the type in the folder and below, in order of path.</summary>
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			List<Object> found = new List<Object>();
			string dir = Path.Combine(Root, path);
			if (!Directory.Exists(dir))
				return found.ToArray();
			string[] files = Directory.GetFiles(dir, "*", SearchOption.AllDirectories);
			Array.Sort(files, StringComparer.Ordinal);
			foreach (string file in files)
				if (Array.IndexOf(Extensions, Path.GetExtension(file)) >= 0)
				{
					Object asset = LoadFile(file);
					if (systemTypeInstance.IsInstanceOfType(asset))
						found.Add(asset);
				}
			return found.ToArray();
		}

		private static Object LoadFile(string file)
		{
			Object asset;
			if (_loaded.TryGetValue(file, out asset))
				return asset;
			switch (Path.GetExtension(file))
			{
				case ".png":
					byte[] png = File.ReadAllBytes(file);
					asset = new Texture2D { width = BigEndian(png, 16), height = BigEndian(png, 20) };
					break;
				case ".wav":
					asset = new AudioClip { length = WavLength(File.ReadAllBytes(file)) };
					break;
				case ".mat":
					// The .mat file's contents are not read in this stub: the material has no
					// shader and no textures, unlike Unity, which loads the properties saved in
					// the material.
					asset = new Material((Shader)null);
					break;
				case ".guiskin":
					// The .guiskin file's contents are ignored here as well, whereas Unity loads
					// the skin's saved styles.
					asset = new GUISkin();
					break;
				default:
					asset = new TextAsset { text = File.ReadAllText(file, Encoding.UTF8) };
					break;
			}
			asset.name = Path.GetFileNameWithoutExtension(file);
			_loaded[file] = asset;
			return asset;
		}

		private static int BigEndian(byte[] b, int at)
		{
			return b.Length < at + 4 ? 0 : b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3];
		}

		/// <summary>The data chunk's size over the byte rate of the fmt chunk.</summary>
		private static float WavLength(byte[] b)
		{
			int byteRate = 0;
			for (int at = 12; at + 8 <= b.Length; )
			{
				string id = Encoding.ASCII.GetString(b, at, 4);
				int size = BitConverter.ToInt32(b, at + 4);
				if (id == "fmt ")
					byteRate = BitConverter.ToInt32(b, at + 16);
				else if (id == "data")
					return byteRate == 0 ? 0 : (float)size / byteRate;
				at += 8 + size + (size & 1);
			}
			return 0;
		}
	}
}
