/*
 * Plays the "Bounce" animation trigger whenever something collides with this object. When enabled,
 * it can also give the collider its own bounciness, or make the colliding body leave with a fixed
 * impulse.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class BumperAnimationController : MonoBehaviour
{

    Animator animator;

    [Header("Bounciness")]
    public bool overrideBounciness = false;
    public float bounciness = 1.3f;

    [Header("Force bounce")]
    public bool forceBounce = false;
    public Vector2 forceImpulse = new Vector2(1, 1);

    void Awake()
    {
        animator = GetComponent<Animator>();
        if (overrideBounciness) {
            var collider = GetComponent<CapsuleCollider2D>();
            var normalMat = collider.sharedMaterial;
            // Work on a copy so the shared material asset, and any other collider using it, keeps
            // its original bounciness.
            var updatedMat = Instantiate(normalMat);
            updatedMat.bounciness = bounciness;
            collider.sharedMaterial = updatedMat;
        }
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        animator.SetTrigger("Bounce");
        if (forceBounce)
        {
            var r2d = other.gameObject.GetComponent<Rigidbody2D>();
            if (r2d == null) return;
            // Velocity is zeroed first, so the body leaves with exactly forceImpulse whatever
            // speed it arrived with; bodies without a Rigidbody2D are skipped.
            r2d.velocity = Vector2.zero;
            r2d.AddForce(forceImpulse, ForceMode2D.Impulse);
        }
    }
}
