// Stand-in for SpriteManager 2's PackedSprite: a sprite with animations played by index or name; nothing is drawn here.
using UnityEngine;

public class PackedSprite : MonoBehaviour
{
	public void PlayAnim(int index) { }

	public void PlayAnim(string name) { }

	public void StopAnim() { }
}
