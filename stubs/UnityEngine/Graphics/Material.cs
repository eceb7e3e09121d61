// Part of the engine stand-in: stands in for UnityEngine.Material and Shader. A material keeps its shader
// and per-property texture offsets and scales as data.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		// Any name gives a shader of that name (there are no shader assets).
		public static Shader Find(string name)
		{
			return new Shader { name = name };
		}
	}

	public class Material : Object
	{
		private Shader FShader;
		private Dictionary<string, Vector2> FOffsets = new Dictionary<string, Vector2>();
		private Dictionary<string, Vector2> FScales = new Dictionary<string, Vector2>();

		public Material(Shader shader)
		{
			FShader = shader;
		}

		public Material(Material source)
		{
			FShader = source.FShader;
			name = source.name;
			FOffsets = new Dictionary<string, Vector2>(source.FOffsets);
			FScales = new Dictionary<string, Vector2>(source.FScales);
		}

		public Vector2 GetTextureOffset(string name)
		{
			Vector2 _v;
			return FOffsets.TryGetValue(name, out _v) ? _v : Vector2.zero;
		}

		public void SetTextureOffset(string name, Vector2 value)
		{
			FOffsets[name] = value;
		}

		public void SetTextureScale(string name, Vector2 value)
		{
			FScales[name] = value;
		}
	}
}
