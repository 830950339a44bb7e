/*
 * Holds the level palettes and the scene's camera, sprite renderers and skip-button image, and
 * paints all of them from one palette at a time.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorChanger : MonoBehaviour
{
    public LevelColors[] levelColors;

    public Camera camera;
    public SpriteRenderer effectBackground;
    public SpriteRenderer shadow;
    public SpriteRenderer targetsBackground;
    public SpriteRenderer finishLight;
    public SpriteRenderer wallsReflection;
    public Image skipButtonBG;

    /// <summary>
    /// The index of the last palette applied. It starts at 0, so the first SetLevelColor(-1)
    /// applies palette 1.
    /// </summary>
    private int currentIndex;

    /// <summary>
    /// Applies palette index; -1 moves on to the next palette, wrapping.
    /// </summary>
    public void SetLevelColor(int index)
    {
        // With two palettes and currentIndex 1, -1 gives (1 + 1) % 2 = 0. Any other index is used
        // as given and must lie within levelColors.
        currentIndex = index == -1 ? (currentIndex + 1) % levelColors.Length : index;
        var colors = levelColors[currentIndex];
        camera.backgroundColor = colors.CameraBackgroundColor;
        effectBackground.color = colors.EffectBackgroundColor;
        shadow.color = colors.ShadowColor;
        targetsBackground.color = colors.TargetsBackgroundColor;
        finishLight.color = colors.FinishLightColor;
        wallsReflection.color = colors.WallsReflectionColor;
        skipButtonBG.color = colors.SkipButtonBGColor;
    }
}
