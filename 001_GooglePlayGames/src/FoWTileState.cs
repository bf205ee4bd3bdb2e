/// <summary>
/// Byte-sized fog-of-war tile state ordered from Unknown up to Visible.
/// </summary>
public enum FoWTileState : byte {
	Unknown = 0,
	Hidden = 1,
	Explored = 2,
	Visible = 3
}
