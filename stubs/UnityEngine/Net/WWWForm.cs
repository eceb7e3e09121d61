// Part of the engine stand-in: stands in for UnityEngine.WWWForm: the fields and files a WWW posts.
using System.Collections.Generic;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> Fields = new List<KeyValuePair<string, string>>();
		internal readonly List<(string name, byte[] contents, string fileName, string mimeType)> Files = new List<(string, byte[], string, string)>();

		public void AddField(string fieldName, string value)
		{
			Fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}

		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
		{
			Files.Add((fieldName, contents, fileName, mimeType));
		}
	}
}
