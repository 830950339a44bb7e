/*
 * Mirrors the player's state into the Animator's integer "State" parameter, skipping repeats
 * unless forced. Finished, for example, sends 3.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class PlayerAnimationController : MonoBehaviour
{
    public PlayerState currentState;

    public void SetState(PlayerState state, bool force = false)
    {
        if (!force && state == currentState) return;
        currentState = state;
        GetComponent<Animator>().SetInteger("State", (int)state);
    }
}
