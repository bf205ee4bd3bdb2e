/// <summary>
/// Two ways a sound pocket combines: additive or subtractive.
/// </summary>
public enum SoundPocketType {
	Additive = 0,
	Subtractive = 1
}
