// Stand-in for SpriteManager 2's PackedSprite: a sprite with animations played by index or name; it keeps which one is playing.
using UnityEngine;

public class PackedSprite : MonoBehaviour
{
	/// <summary>The animation names, by index.</summary>
	public string[] animations = new string[0];

	/// <summary>The playing animation's index, or -1 when stopped or played by an unknown name.</summary>
	public int currentAnimIndex { get; private set; } = -1;
	/// <summary>The playing animation's name (its index as text when it has no name), or null when stopped.</summary>
	public string currentAnim { get; private set; }

	public void PlayAnim(int index)
	{
		currentAnimIndex = index;
		currentAnim = index >= 0 && index < animations.Length ? animations[index] : index.ToString();
	}

	public void PlayAnim(string name)
	{
		currentAnimIndex = System.Array.IndexOf(animations, name);
		currentAnim = name;
	}

	public void StopAnim()
	{
		currentAnimIndex = -1;
		currentAnim = null;
	}
}
