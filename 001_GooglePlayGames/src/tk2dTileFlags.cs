/// <summary>
/// Single-bit tile flags that can be combined with bitwise OR; None means no flag is set.
/// </summary>
[System.Flags]
public enum tk2dTileFlags {
	None = 0,
	FlipX = 16777216,
	FlipY = 33554432,
	Rot90 = 67108864
}
