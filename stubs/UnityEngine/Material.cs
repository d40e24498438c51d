// Stand-in of the Unity engine (no Unity on this machine): Material (keeps the values set, by property name).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		Dictionary<string, float> floats = new Dictionary<string, float>();

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader != null ? shader.name : "";
		}

		public Shader shader { get; set; }

		/// <summary>
		/// This stub always uses _MainTex here and _Color for color, while Unity's mainTexture and
		/// color follow the shader's [MainTexture] and [MainColor] properties, which may have other
		/// names.
		/// </summary>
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

		public void SetColor(string name, Color value) { colors[name] = value; }
		public void SetTexture(string name, Texture value) { textures[name] = value; }
		public void SetFloat(string name, float value) { floats[name] = value; }

		public Color GetColor(string name)
		{
			Color c;
			return colors.TryGetValue(name, out c) ? c : default(Color);
		}

		public Texture GetTexture(string name)
		{
			Texture t;
			return textures.TryGetValue(name, out t) ? t : null;
		}

		public float GetFloat(string name)
		{
			float f;
			return floats.TryGetValue(name, out f) ? f : 0f;
		}

		internal Material Copy()
		{
			Material m = (Material)MemberwiseClone();
			m.colors = new Dictionary<string, Color>(colors);
			m.textures = new Dictionary<string, Texture>(textures);
			m.floats = new Dictionary<string, float>(floats);
			m.name = name + " (Instance)";
			return m;
		}
	}
}
