/// <summary>
/// Which audio groups get ducked, from none through all.
/// </summary>
public enum SoundDuckingSetting {
	DoNotDuck = 0,
	OnlyDuckSFX = 1,
	OnlyDuckMusic = 2,
	DuckAll = 3
}
