using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's strings, read once from Resources/strings (key=value lines; # starts a comment).
/// </summary>
public static class TextManager
{
	private static Dictionary<string, string> table;

	public static Dictionary<string, string> translate
	{
		get
		{
			if(table == null)
			{
				table = new Dictionary<string, string>();
				TextAsset res = (TextAsset)Resources.Load("strings", typeof(TextAsset));
				if(res != null)
				{
					foreach(string line in res.text.Split('\n'))
					{
						int eq = line.IndexOf('=');
						if(eq > 0 && !line.StartsWith("#"))
							table[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).TrimEnd('\r');
					}
				}
			}
			return table;
		}
	}
}
