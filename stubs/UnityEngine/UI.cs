// Stand-in for the Unity engine's UI: the event system (whether the pointer is over UI, which the
// host sets) and the UI Image.
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }

        /// <summary>The host's call: whether the pointer is over a UI object.</summary>
        public static bool isPointerOverUI;

        void OnEnable() => current = this;

        public bool IsPointerOverGameObject() => isPointerOverUI;
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public float fillAmount = 1;
        public Color color;
    }
}
