// Stand-in for the Tenjin analytics SDK's base class (an analytics service, not rebuilt): only
// the type that the game names.
using UnityEngine;

public abstract class BaseTenjin : MonoBehaviour { }
