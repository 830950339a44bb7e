/*
 * Declares no members, so it only marks the object it is on.
 */
using UnityEngine;

public class FinishScript : MonoBehaviour
{
}
