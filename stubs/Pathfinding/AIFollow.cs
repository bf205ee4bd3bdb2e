// Stand-in for the A* Pathfinding Project's AIFollow (with the game's moveSpeed and moveSpeedBase): walks its transform along the Seeker's path.
using Pathfinding;
using UnityEngine;

public class AIFollow : MonoBehaviour
{
	/// <summary>Units per second; 0 holds the unit where it is without dropping its path.</summary>
	public float moveSpeed = 5f;
	/// <summary>The normal speed, to go back to after moveSpeed was changed; taken from moveSpeed at Awake when left 0.</summary>
	public float moveSpeedBase;

	Path path;
	int next;

	void Awake()
	{
		if (moveSpeedBase == 0f) moveSpeedBase = moveSpeed;
	}

	/// <summary>Called by the Seeker with a new path: walking starts from its first point after the current position.</summary>
	public void PathComplete(Path p)
	{
		path = p;
		next = p.vectorPath.Length > 1 ? 1 : 0;
	}

	/// <summary>Drops the path: the unit stays where it is until the next path.</summary>
	public void Stop() { path = null; }

	void Update()
	{
		if (path == null || moveSpeed <= 0f) return;
		float step = moveSpeed * Time.deltaTime;
		while (step > 0f && path != null)
		{
			var target = path.vectorPath[next];
			var here = transform.position;
			float left = Vector3.Distance(here, target);
			if (left > step)
			{
				transform.position = Vector3.MoveTowards(here, target, step);
				return;
			}
			transform.position = target;
			step -= left;
			if (++next >= path.vectorPath.Length) path = null;
		}
	}
}
