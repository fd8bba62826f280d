/*
 * Holds a list of sprites as an asset; Load returns the first whose name matches, else null.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpriteAtlas : ScriptableObject
{
	public List<Sprite> spriteList = new List<Sprite>(); // sprite list

	public SpriteAtlas ()
	{
	}

	public Sprite Load(string spriteName)
	{
		return spriteList.Find (delegate(Sprite s) {
			return s.name == spriteName;
		});
	}
}
