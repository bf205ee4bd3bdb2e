// Stand-in for the A* Pathfinding Project's Path (namespace Pathfinding): here a straight path from start to end.
using UnityEngine;

namespace Pathfinding
{
	public class Path
	{
		/// <summary>The points to walk through, in order; the last is the end.</summary>
		public readonly Vector3[] vectorPath;

		public Path(Vector3 start, Vector3 end) { vectorPath = new[] { start, end }; }

		public Vector3 startPoint { get { return vectorPath[0]; } }
		public Vector3 endPoint { get { return vectorPath[vectorPath.Length - 1]; } }
	}
}
