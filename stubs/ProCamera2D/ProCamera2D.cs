// Stand-in for the ProCamera2D camera plug-in: it keeps its targets, focus and boundary settings
// and does not move the camera.
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class ProCamera2D : MonoBehaviour
    {
        public static ProCamera2D Instance { get; private set; }
        public List<Transform> CameraTargets = new List<Transform>();

        void Awake() => Instance = this;

        public void AddCameraTarget(Transform target) => CameraTargets.Add(target);
    }

    public class ProCamera2DForwardFocus : MonoBehaviour
    {
        public float LeftFocus, RightFocus, TransitionSmoothness;
    }

    public class ProCamera2DNumericBoundaries : MonoBehaviour
    {
        public float LeftBoundary, RightBoundary, TopBoundary, BottomBoundary;
    }
}
