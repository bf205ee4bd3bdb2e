// Stand-in for 2D Toolkit's tk2dSprite and tk2dSpriteCollectionData: a sprite picked by id from a collection, with a tint.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	public Color color = Color.white;
	/// <summary>The index of the shown sprite in Collection.</summary>
	public int spriteId;
	public tk2dSpriteCollectionData Collection;
}

/// <summary>A sprite sheet that tk2dSprite ids index into.</summary>
public class tk2dSpriteCollectionData : MonoBehaviour
{
}
