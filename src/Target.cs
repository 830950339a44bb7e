/*
 * Switches a target between normal, closest and hooked looks by toggling the halo object and
 * setting the Animator's integer "State" to 0, 1 or 2. Start caches components, then forces the
 * normal look.
 */
using UnityEngine;

//Disable warning about fields that are never assigned, their values are populated by Unity's Inspector
#pragma warning disable 0649

[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(SpriteRenderer))]
public class Target : MonoBehaviour {
	public Rigidbody2D rb { get; private set; }
	public GameObject halo;
	public bool active = true;

	private SpriteRenderer rend;
	private Animator animator;


	private enum TargetState { Normal, Close, Hooked }
	private TargetState currentState;



	public void Start ()
	{
		rb = GetComponent<Rigidbody2D> ();
		rend = GetComponent<SpriteRenderer> ();
		animator = GetComponent<Animator> ();

		// Forced because currentState defaults to Normal, so an unforced call would return early
		// and leave the halo and animator unset.
		MarkNormal (true);
	}

	public void MarkNormal(bool force = false)
	{
		if (!force && currentState == TargetState.Normal)
			return;

		halo.SetActive(false);
		animator.SetInteger ("State", 0);

		currentState = TargetState.Normal;
	}

	public void MarkAsClosest()
	{
		if (currentState == TargetState.Close)
			return;

		halo.SetActive(true);

		// A hooked target keeps its hooked animation and state; only the halo is switched on.
		if (currentState == TargetState.Hooked)
			return;

		animator.SetInteger ("State", 1);

		currentState = TargetState.Close;
	}

	public void MarkAsHooked()
	{
		if (currentState == TargetState.Hooked)
			return;

		halo.SetActive(false);
		animator.SetInteger ("State", 2);

		currentState = TargetState.Hooked;
	}
}
