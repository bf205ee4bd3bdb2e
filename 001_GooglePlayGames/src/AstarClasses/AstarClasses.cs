using System;

namespace AstarClasses {	
	/// <summary>What type of connections to check</summary>
	public enum IsNeighbour {
		/// <summary>
		/// Eight is 0, so it is the default for an unset field.
		/// </summary>
		Eight,	// 8 neighbour
		Four	// 4 neighbour
	}
	
	/// <summary>How to find world height</summary>
	public enum Height {
		/// <summary>
		/// Flat is 0 and is the default when unset.
		/// </summary>
		Flat,	// Flat world
		Terrain, // Use the terrain height
		Raycast  // Check with raycasts from above and below
	}
	
	/// <summary>
	/// Values are implicit, 0 to 2 in member order. Unity stores serialized enum fields by number,
	/// so add members at the end rather than reordering.
	/// </summary>
	public enum Formula {
		HG, // Use node.g * node.f to calculate F instead of node.g + node.h
		H, // Do not use node.g * node.f, only use node.h for F
		G // Disable the heuristic part of the F formula. Suitable for better multithreading performance
	}
	
	/// <summary>
	/// H, G and F share names with Formula members but are separate values.
	/// </summary>
	public enum DebugMode {
		Areas, // Color nodes by their area
		Angles,	// Color nodes by their walkability variable set in Navmesh Cutting
		H, // Node h value
		G, // Node g value
		F  // Node f value
	}
	
	/// <summary>Type of collider to use</summary>
	public enum PhysicsType {
		/// <summary>
		/// Implicit numbers run 0 to 3, so reordering changes which type a saved setting selects.
		/// </summary>
		OverlapSphere, // Uses Physics.OverlapSphere to ensure that the ground surroundung grid nodes have no obstacles in the way
		TouchSphere, // Astar Version pre 2.6.0, use if you still use that version and get unexpected results
		TouchCapsule, // Uses Capsule colliders instead of Spheres, this is what Version post 2.6.0 use, although on an internal level they are generated from the Sphere + Yaxis settings
		Raycast	// Raycast from grid nodes to ensure there is no colliders in the way
	}
	
	/// <summary>
	/// None is 0, the default when unset.
	/// </summary>
	public enum Simplify {
		None, // No simplification. Version 2.0 style
		Full, // Simplification on every path
		Simple // Simple batched simplification, version 2.1.1 style
	}
	
	/// <summary>Where to place nodes in a mesh</summary>
	public enum MeshNodePosition {
		Edge, 	// When recast rasterizing a mesh width/2 spacing is used from the edges
		Center 	// When recast rasterizing a mesh, nodes are placed in the centers of each polygons representing walkable area
	}
	
	/// <summary>Axis up or down. Note that this even concerns completely other things like the movement plane</summary>
	public enum UpDown {
		Up,
		Down
	}
	
	/// <summary>What axis plane to use</summary>
	public enum CoordinateSystem {
		/// <summary>
		/// LeftHanded is 0, the default.
		/// </summary>
		LeftHanded,	// x,y
		RightHanded // x,z
	}
	
	/// <summary>Type of grid to create</summary>
	public enum GridGenerator {
		/// <summary>
		/// Grid is 0 and Procedural is 5.
		/// </summary>
		Grid, // A standard grid generaor
		Texture, // Generated from a texture
		Mesh, // Generate from a mesh
		Bounds, // Generate from a set of bounds
		List, // Generate from a list of Pathfinding.PointNode objects
		Procedural // Generate using the stockpiled graph data, for example to create some random world
	}
	
	/// <summary>Link type. Only used in AstarColors component at the moment</summary>
	public enum LinkType {
		Link,
		NodeDisabler,
		NodeEnabler,
		Disabler
	}
}
