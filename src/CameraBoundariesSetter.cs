/*
 * Sets the numeric camera bounds. Left and right come from the x positions of two scene objects
 * found by name, and top and bottom come from the stored fields as they are at call time.
 */
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;

public class CameraBoundariesSetter : MonoBehaviour
{
    public ProCamera2DNumericBoundaries bounds;

    public string startName = "StartCamera";
    public string endName = "EndCamera";

    public float topBoundary = 5;
    public float botBoundary = -5;

    public void SetCameraBoundaries()
    {
        // GameObject.Find searches active objects on every call, so both named markers must exist
        // and be active when this runs.
        bounds.LeftBoundary = GameObject.Find(startName).transform.position.x;
        bounds.RightBoundary = GameObject.Find(endName).transform.position.x;
        bounds.BottomBoundary = botBoundary;
        bounds.TopBoundary = topBoundary;
    }
}
