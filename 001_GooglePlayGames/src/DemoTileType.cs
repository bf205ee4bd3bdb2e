/// <summary>
/// Byte-sized tile slope kind with three values: Down, Flat and Up.
/// </summary>
public enum DemoTileType : byte {
	Down = 0,
	Flat = 1,
	Up = 2
}
