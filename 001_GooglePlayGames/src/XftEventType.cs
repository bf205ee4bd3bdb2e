/// <summary>
/// Kinds of effect events, each with a fixed integer value.
/// </summary>
public enum XftEventType {
	CameraShake = 0,
	Sound = 1,
	Light = 2,
	CameraRadialBlur = 3,
	CameraGlow = 4,
	CameraRadialBlurMask = 5,
	CameraColorInverse = 6,
	TimeScale = 7
}
