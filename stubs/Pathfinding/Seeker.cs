// Stand-in for the A* Pathfinding Project's Seeker: it finds a straight path and hands it to the AIFollow on the same object.
using Pathfinding;
using UnityEngine;

public class Seeker : MonoBehaviour
{
	/// <summary>The path of the last request.</summary>
	public Path lastPath { get; private set; }

	public Path StartPath(Vector3 start, Vector3 end)
	{
		lastPath = new Path(start, end);
		var follow = GetComponent<AIFollow>();
		if (follow != null) follow.PathComplete(lastPath);
		return lastPath;
	}

	/// <summary>A path from where the object is now to end; also the "StartPathAI" message.</summary>
	public Path StartPathAI(Vector3 end) { return StartPath(transform.position, end); }
}
