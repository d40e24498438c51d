// Stand-in of the Unity engine (no Unity on this machine): Shader (a name only).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

		Shader()
		{
		}

		public static Shader Find(string name)
		{
			Shader s;
			if (!shaders.TryGetValue(name, out s))
				shaders[name] = s = new Shader { name = name };
			return s;
		}
	}
}
