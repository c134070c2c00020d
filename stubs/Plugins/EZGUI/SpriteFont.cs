using System.Collections.Generic;
using UnityEngine;

// Stand-in for EZ GUI's SpriteFont: a bitmap font read from its definition text. It keeps the
// definition and the characters it defines ("char id=N" lines).
public class SpriteFont
{
	public TextAsset fontDef;

	// Character code to its index in the definition.
	public Dictionary<int, int> CharMap = new Dictionary<int, int>();

	public SpriteFont(TextAsset def)
	{
		fontDef = def;
		if (def == null || def.text == null)
		{
			return;
		}
		foreach (string line in def.text.Split('\n'))
		{
			string l = line.Trim();
			if (!l.StartsWith("char "))
			{
				continue;
			}
			foreach (string part in l.Split(' '))
			{
				int id;
				if (part.StartsWith("id=") && int.TryParse(part.Substring(3), out id) && !CharMap.ContainsKey(id))
				{
					CharMap[id] = CharMap.Count;
				}
			}
		}
	}
}
