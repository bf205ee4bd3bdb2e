/*
 * Awake caches the unit's settings, pathfinding follower and optional packed-sprite animation from
 * this object or its children. StopChar and MoveChar then halt or resume movement for non-friendly
 * units and stop or play the sprite.
 */
using UnityEngine;
using Pathfinding;

public class AnimationControler : MonoBehaviour
{
	public bool shoot;  //Shoot animation triggered
	public bool move;	//Move animation triggered
	public bool idle;	//is Idle?
	public bool dead;	//dead
	
	public string soundMove = "null";  //the move sound name

	private Animation Anim; //the animation reference
	private UnitSettings US; //unitSettings
	private Seeker Seek;
	private AIFollow AIF;

	public PackedSprite PackedSpriteAnim;

	private enum AnimationTower
	{
		Move,
		Static,
		Fire,
		Crash,
		Stop
	}

    void Awake ()
    {
		US = gameObject.GetComponent<UnitSettings> ();
		Anim = gameObject.GetComponentInChildren<Animation> ();
		Seek = gameObject.GetComponentInChildren<Seeker> ();
		AIF = gameObject.GetComponentInChildren<AIFollow> ();

		// The sprite may be absent, so every later use checks it before calling.
		PackedSpriteAnim = gameObject.GetComponentInChildren<PackedSprite> ();
    }

    void Update()
	{
		if (move)
			if(soundMove != "null"){
			}
	}


    public void ShootAnimStart()
    {

    }

    public void ShootAnimStop()
    {
		AIF.Stop ();

		if (PackedSpriteAnim) {
			PackedSpriteAnim.StopAnim (); //animation for packed sprite
		}
    }

    public void StopChar()
    {
		
		if (!US.FriendlyUnit) {
			// Zeroing speed halts the unit; MoveChar restores it from moveSpeedBase.
			AIF.moveSpeed = 0;
		}

		if (PackedSpriteAnim) {
			PackedSpriteAnim.StopAnim (); //animation for packed sprite
		}
    }

    public void MoveChar()
    {
		// Speed returns only when SIT.Target is null; otherwise the unit stays stopped.
		if(!US.FriendlyUnit && US.SIT.Target == null)
			AIF.moveSpeed = AIF.moveSpeedBase;

		if(PackedSpriteAnim)
		{
			PackedSpriteAnim.PlayAnim (0);
		}
    }
}
