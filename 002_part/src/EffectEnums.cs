/*
 * Display settings for image effects as enums with explicit numbers. Several do not start at 0 or
 * skip values (DofBlurriness 1, 2, 4; DofResolution 2, 3, 4), so a zero or cast value may match no
 * member. Unity stores serialized enums by their number, so renumbering a member changes what
 * saved scenes and prefabs load.
 */
using System;

[Serializable]
public enum AAMode
{
    FXAA2 = 0,
    FXAA3Console = 1,
    FXAA1PresetA = 2,
    FXAA1PresetB = 3,
    NFAA = 4,
    SSAA = 5,
    DLAA = 6,
}

[Serializable]
public enum BloomScreenBlendMode
{
    Screen = 0,
    Add = 1,
}

[Serializable]
public enum BokehDestination
{
    Background = 1,
    Foreground = 2,
    BackgroundAndForeground = 3,
}

[Serializable]
public enum ColorCorrectionMode
{
    Simple = 0,
    Advanced = 1,
}

[Serializable]
public enum Dof34QualitySetting
{
    OnlyBackground = 1,
    BackgroundAndForeground = 2,
}

[Serializable]
public enum DofBlurriness
{
    Low = 1,
    High = 2,
    VeryHigh = 4,
}

[Serializable]
public enum DofResolution
{
    High = 2,
    Medium = 3,
    Low = 4,
}

[Serializable]
public enum EdgeDetectMode
{
    TriangleDepthNormals = 0,
    RobertsCrossDepthNormals = 1,
    SobelDepth = 2,
    SobelDepthThin = 3,
}

[Serializable]
public enum HDRBloomMode
{
    Auto = 0,
    On = 1,
    Off = 2,
}

[Serializable]
public enum LensflareStyle34
{
    Ghosting = 0,
    Anamorphic = 1,
    Combined = 2,
}

[Serializable]
public enum ShaftsScreenBlendMode
{
    Screen = 0,
    Add = 1,
}

[Serializable]
public enum SunShaftsResolution
{
    Low = 0,
    Normal = 1,
    High = 2,
}

[Serializable]
public enum TweakMode34
{
    Basic = 0,
    Complex = 1,
}
