/*
 * Whenever this object is disabled, calls the colour changer's SetLevelColor with -1.
 */
using UnityEngine;

public class EndGameUIBehavior : MonoBehaviour
{
    void OnDisable()
    {
        GameManager.Instance.colorChanger.SetLevelColor(-1);
    }

    
}
