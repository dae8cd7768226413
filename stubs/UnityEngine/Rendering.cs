// Stand-in for Unity's engine (renderers, materials, textures, sprites: values only, nothing drawn), written for this project.
using System.Collections.Generic;

namespace UnityEngine {
	public class Material : Object {
		readonly Dictionary<string, object> _props = new Dictionary<string, object>();
		internal Renderer owner;

		public Material() { name = "Material"; }
		public Material(Material source) {
			name = source.name;
			_props = new Dictionary<string, object>(source._props);
		}

		public Color color { get => _props.ContainsKey("_Color") ? GetColor("_Color") : Color.white; set => SetColor("_Color", value); }

		T Get<T>(string n) => _props.TryGetValue(n, out var v) ? (T)v : default;
		public void SetTexture(string n, Texture v) { _props[n] = v; }
		public Texture GetTexture(string n) => Get<Texture>(n);
		public void SetFloat(string n, float v) { _props[n] = v; }
		public float GetFloat(string n) => Get<float>(n);
		public void SetColor(string n, Color v) { _props[n] = v; }
		public Color GetColor(string n) => Get<Color>(n);
	}

	public class Texture : Object {}

	public class Texture2D : Texture {
		/// <summary>
		/// Width and height are ignored: this texture keeps no size or pixels, unlike Unity's.
		/// </summary>
		public Texture2D(int width, int height) {}
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public class Sprite : Object {
		/// <summary>
		/// Texture, rect and pivot are ignored and an empty sprite comes back; Unity builds the
		/// sprite from them.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite();
	}

	public class Renderer : Component {
		Material[] _mats = new Material[0];

		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }

		public Material[] sharedMaterials { get => (Material[])_mats.Clone(); set => _mats = (Material[])value.Clone(); }
		public Material sharedMaterial { get => _mats.Length > 0 ? _mats[0] : null; set => _mats = new[] { value }; }

		/// <summary>This renderer's own copies, made on first read.</summary>
		public Material[] materials {
			get {
				if (_mats.Length == 0) _mats = new[] { new Material() };
				_mats = (Material[])_mats.Clone();
				for (int i = 0; i < _mats.Length; i++)
					if (_mats[i] != null && _mats[i].owner != this)
						_mats[i] = new Material(_mats[i]) { name = _mats[i].name + " (Instance)", owner = this };
				return (Material[])_mats.Clone();
			}
			set => sharedMaterials = value;
		}
		public Material material { get => materials[0]; set => sharedMaterial = value; }
	}

	public class MeshRenderer : Renderer {}

	public class SpriteRenderer : Renderer {
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class TextMesh : Component {
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
	}
}
