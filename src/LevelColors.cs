/*
 * Serializable bundle of one level's colours for the camera, effects, shadows, targets, finish
 * light, walls and skip button.
 */
using UnityEngine;

[System.Serializable]
public class LevelColors
{
    public Color CameraBackgroundColor;
    public Color EffectBackgroundColor;
    public Color ShadowColor;
    public Color TargetsBackgroundColor;
    public Color FinishLightColor;
    public Color WallsReflectionColor;
    public Color SkipButtonBGColor;
}
