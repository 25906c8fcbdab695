// Stand-in for the Unity engine: Material, Shader, Texture (hold their values; nothing is drawn).
using System.Collections.Generic;
namespace UnityEngine {
	public class Material : Object {
		public Shader shader;
		internal Renderer owner;
		Dictionary<string, object> _values = new Dictionary<string, object>();
		/// <summary>
		/// Unity's Material has no parameterless constructor and needs a shader or a material to
		/// copy; this stub's constructor gives a material named Material with no shader.
		/// </summary>
		public Material() { name = "Material"; }
		public Material(Material source) { name = source.name; shader = source.shader; _values = new Dictionary<string, object>(source._values); }
		T Get<T>(string property, T fallback) => _values.TryGetValue(property, out object v) ? (T)v : fallback;
		public Color GetColor(string property) => Get(property, Color.white);
		public void SetColor(string property, Color value) { _values[property] = value; }
		public float GetFloat(string property) => Get(property, 0f);
		public void SetFloat(string property, float value) { _values[property] = value; }
		public Texture GetTexture(string property) => Get<Texture>(property, null);
		public void SetTexture(string property, Texture value) { _values[property] = value; }
		public Vector2 GetTextureOffset(string property) => Get(property + "_ST.offset", Vector2.zero);
		public void SetTextureOffset(string property, Vector2 value) { _values[property + "_ST.offset"] = value; }
		public Vector2 GetTextureScale(string property) => Get(property + "_ST.scale", Vector2.one);
		public void SetTextureScale(string property, Vector2 value) { _values[property + "_ST.scale"] = value; }
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
		public Vector2 mainTextureScale { get => GetTextureScale("_MainTex"); set => SetTextureScale("_MainTex", value); }
	}
	public class Shader : Object {
	}
	public class Texture : Object { }
}
