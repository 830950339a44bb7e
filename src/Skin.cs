/*
 * Pairs a falling sprite with an animator controller; each getter returns its field as stored.
 */
using UnityEngine;

[System.Serializable]
public class Skin
{
    public Sprite fallingSprite;
    public RuntimeAnimatorController animatorController;

    public Sprite GetFallinSprite()
    {
        return fallingSprite;
    }

    public RuntimeAnimatorController GetAnimatorController()
    {
        return animatorController;
    }
}
