/*
 * Drives the swinging ball. It spawns at a start point, ropes itself with a spring joint to the
 * nearest target while the pointer is held, and lets go on release. It respawns when it strays too
 * far or touches camera limits, and ends the level on the finish line. The instance without a
 * balancing hook is the real player: it replaces whoever holds the static player slot, captures
 * camera settings once into static fields and restores them each level. Any other instance just
 * hangs from its hook and redraws its rope. Update handles input and rope drawing; collisions and
 * triggers lead to checkFinish and Finish, which slow time, zoom in and show the end screen.
 */
using System.Collections.Generic;
using System.Linq;
using Com.LuisPedroFonseca.ProCamera2D;
using AlreNor.Services.DevTools;
using AlreNor.Services.ExternalServices.Analytics;
using AlreNor.Services.ExternalServices.Ads;
using AlreNor.Services.GameTools;
using AlreNor.Services.GameTools.FeedbackHaptic;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class PlayerController : MonoBehaviour
{

    public Vector2 startingPos = Vector2.zero;

    /// <summary>
    /// Static slot for the current real player; a new real player's Awake destroys whatever is
    /// stored here before taking it.
    /// </summary>
    public static PlayerController player;
    /// <summary>
    /// Static camera values, captured the first time a real player wakes and reused by later
    /// players to undo the end-of-level zoom; the two defaults below are overwritten at that
    /// capture.
    /// </summary>
    public static float initialCameraZoom;
    public static float initialBoundary;
    public static Camera camera;
    public static ProCamera2DForwardFocus forwardFocus;
    public static float initialForwardFocus = 1.0f;
    public static float initialForwardFocusSmoothness = 0.5f;
    /// <summary>
    /// Time.time of the last release impulse; starting at 0, the first impulse can only happen once
    /// Time.time passes the cooldown.
    /// </summary>
    private float lastImpulse;

    [Header("Spawn")]
    public GameObject spawnFX;

    /// <summary>
    /// For the real player, refilled in Awake with every Target in the scene; targets made later
    /// must be added through AddTarget.
    /// </summary>
    public List<Target> targets = new List<Target>();

    [Header("Other controllers")]
    public  PlayerAnimationController animationController;    

    [Header("Rope Impulse")]
    public bool ropeImpulseActive = true;
    public float ropeImpulseForce = 0.05f;
    public float ropeImpulseCooldown = 0.5f;

    [Header("Misc")]
    public float cameraZoomOnEndGame;
    [Range(0f, 1f)]
    public float timeToSpawn = 0.75f;
    [Range(0f, 1f)]
    public float growthDuration = 0.25f;
    /// <summary>
    /// Deaths needed before the skip button can appear; OnValidate keeps this at least 1.
    /// </summary>
    public int nbOfDeathBeforeSkip = 5;
    public float angularMultiplier = 1f;
    /// <summary>
    /// Null marks the real player; when set, this instance only hangs from this body.
    /// </summary>
    public Rigidbody2D balancingHook;
    public GameObject confettisPrefab;

    // privates
    CircleCollider2D _collider;
    SpringJoint2D _joint;
    LineRenderer _lineRd;
    TrailRenderer _trailRd;

    public Target closestTarget { get; private set; }
    /// <summary>
    /// Target the joint is attached to, or null while free; Ungrab and the camera-limits respawn
    /// check for null.
    /// </summary>
    public Target hookedTarget { get; private set; }
    public SpriteRenderer finishLine { get; private set; }
    public Transform _t { get; private set; }
    public Rigidbody2D _rb { get; private set; }

    /// <summary>
    /// Finish sprite size captured in Awake, combined with its current scale in checkFinish.
    /// </summary>
    private Vector2 finishSize;

    private bool finished = false;
    /// <summary>
    /// False during the spawn delay, so Update ignores input until the ball is placed.
    /// </summary>
    private bool canGrap = false;

    public bool isReal { get; private set; }
    public int deathCount{ get; private set;}
    /// <summary>
    /// Lets the camera-limits trigger respawn only once per spawn; set again when the spawn
    /// completes.
    /// </summary>
    private bool canRespawn = true;
    /// <summary>
    /// x scale read before spawning; each spawn grows the ball from 0 back to this size.
    /// </summary>
    private float initialScale;

    private void Awake()
    {
        isReal = balancingHook == null;
        _t = transform;
        _rb = GetComponent<Rigidbody2D>();
        _collider = GetComponent<CircleCollider2D>();
        _joint = GetComponent<SpringJoint2D>();
        _lineRd = GetComponent<LineRenderer>();
        _trailRd = transform.Find("Trail").GetComponent<TrailRenderer>();

        // The first call also sets the falling sprite; Start calls again to set only the animator
        // controller.
        UpdateSkin(true);

        if (isReal)
        {
            // Capture only while the static camera is unset, so later players reuse the first
            // values instead of reading a zoomed camera.
            if (camera == null)
            {
                camera = ProCamera2D.Instance.GetComponent<Camera>();
                initialCameraZoom = camera.orthographicSize;
                forwardFocus = camera.GetComponent<ProCamera2DForwardFocus>();
                initialForwardFocus = forwardFocus.LeftFocus;
                initialForwardFocusSmoothness = forwardFocus.TransitionSmoothness;
                initialBoundary = GameManager.Instance.levelManager.cameraBoundariesSetter.topBoundary;
            }

            // Destroy currently spawned player
            if (player != null)
            {
                // Only one real player may remain registered.
                Destroy(player.gameObject);
                player = null;
            }

            // Get custom position
            var customStart = GameObject.Find("Spawn");
            // A scene object named Spawn overrides startingPos, then is destroyed.
            if (customStart != null)
            {
                startingPos = customStart.transform.position;
                Destroy(customStart);
            }

            GameManager.Instance.uiManager.pauseButton.SetActive(true);

            // Read before Spawn's delayed step sets the scale to 0 and grows it again.
            initialScale = _t.localScale.x;

            deathCount = 0;
            Spawn();

            // Setup camera target
            ProCamera2D.Instance.AddCameraTarget(_t);
            // Restore the focus that ZoomOnPlayer set to 0 at the previous finish.
            forwardFocus.LeftFocus = initialForwardFocus;
            forwardFocus.RightFocus = initialForwardFocus;
            forwardFocus.TransitionSmoothness = initialForwardFocusSmoothness;
            // Top and bottom fields are reset to plus and minus the captured top, e.g. 5 gives 5
            // and -5.
            GameManager.Instance.levelManager.cameraBoundariesSetter.topBoundary = initialBoundary;
            GameManager.Instance.levelManager.cameraBoundariesSetter.botBoundary = -initialBoundary;

            // Get every targets
            targets = GameObject.FindObjectsOfType<Target>().ToList();

            // Setup finish line
            finishLine = GameObject.FindObjectOfType<FinishScript>().GetComponent<SpriteRenderer>();
            finishSize = finishLine.size;

            // Set player
            player = this;

            GameManager.Instance.uiManager.HideSkipButton();
        }
        else
        {
            // A hook-only instance ropes itself to its balancing hook one frame after Awake.
            Sequence.Create()
                .AddFrameDelay(1)
                .AddAction(Grab)
                .Run(0);
        }
    }

    private void Start()
    {
        UpdateSkin();
    }

    private void UpdateSkin(bool firstFrame = false)
    {
        var skin = GameManager.Instance.shopManager.selected;
        // With no skin selected, the sprite and animator keep their prefab values.
        if (skin == null) return;
        if (firstFrame) GetComponent<SpriteRenderer>().sprite = skin.GetFallinSprite();
        GetComponent<Animator>().runtimeAnimatorController = skin.GetAnimatorController();
    }

    private void Spawn()
    {
        if (!isReal) return;
        // Drop any rope first; Ungrab returns at once when nothing is hooked.
        Ungrab();
        GameManager.Instance.analyticsManager.SendStart();
        Extensions.SetTimeScale(1);
        GameManager.Instance.uiManager.ResetProgressBar(false);

        canGrap = false;
        // Park the ball 1000 units left and make it kinematic so it stays put while the spawn
        // effect plays.
        _t.position = startingPos + (Vector2.left * 1000);
        _rb.bodyType = RigidbodyType2D.Kinematic;
        var fx = Instantiate(spawnFX, startingPos, Quaternion.identity);
        var ps = fx.GetComponent<ParticleSystem>();

        // After the effect's duration times timeToSpawn, reset position, rotation and motion, then
        // grow the ball from scale 0.
        Sequence.Create()
            .AddDelay(ps.main.duration * timeToSpawn)
            .AddAction(() =>
            {
                // Detach the old trail and destroy it after its own time so its segments fade
                // where they are instead of joining the parked position to the start.
                var trailRd = _trailRd;
                trailRd.transform.parent = null;
                Destroy(trailRd.gameObject, trailRd.time);

                canGrap = true;
                _rb.bodyType = RigidbodyType2D.Dynamic;
                _t.SetScale(0);
                _t.position = startingPos;
                _rb.velocity = Vector2.zero;
                _t.rotation = Quaternion.identity;
                _rb.angularVelocity = 0;

                Extensions.CountTo(0, initialScale, growthDuration, (val) => _t.SetScale(val), null, Easings.EasingFunctions.ElasticEaseOut);

                // Cloned from the detached trail, which is still alive until its delayed destroy,
                // and parented to the ball.
                var newTrailRd = Instantiate(_trailRd, _t.position, Quaternion.identity, _t);
                _trailRd = newTrailRd;
                canRespawn = true;

                animationController.SetState(PlayerState.Fall, true);
            })
            .Run();
    }

    private void Update()
    {
        if (finished)
        {
            transform.up = _rb.velocity.normalized;
            return;
        }

        // Rope redraw used on every exit path: draws a line from the ball to the anchor and points
        // the ball's up axis at it.
        System.Action updateState = () =>
        {
            if (_lineRd.enabled)
            {
                // The real player's line is only enabled while hookedTarget is set, since Grab and
                // Ungrab toggle both together.
                var pos = !isReal ? balancingHook.transform.position : hookedTarget.transform.position;
                _lineRd.SetPositions(new[] { _t.position, pos });
                _t.up = (pos - _t.position).normalized;
            }
        };

        if (!isReal)
        {
            updateState();
            return;
        }
        
        // Input is ignored while spawning, while the in-game canvas is hidden and once the
        // Finished state is set.
        if (!canGrap ||
            !GameManager.Instance.uiManager.inGameCanvas.activeInHierarchy ||
            animationController.currentState == PlayerState.Finished)
        {
            return;
        }

        UpdateClosestTarget();
        DrawFinishArrow();
        // More than 100 units from the world origin counts as a death.
        if (_t.position.magnitude > 100)
        {
            Respawn();
            return;
        }
        else if (Input.GetMouseButtonDown(0))
        {
            if (Extensions.IsTouchOverUIObject(EventSystem.current))
            {
                updateState();
                return;
            }
            Grab();
        }
        else if (Input.GetMouseButtonUp(0))
        {
            // Releases over UI, or with no active joint, keep the rope as it is.
            if (Extensions.IsTouchOverUIObject(EventSystem.current) ||
                !_joint.enabled)
            {
                updateState();
                return;
            }
            Ungrab();
        }
        updateState();
    }

    /// <summary>
    /// Ropes the ball at its current length: the joint distance is the gap to the anchor minus the
    /// anchor offset, e.g. 4 units away with an anchor of length 0.5 gives 3.5, so the spring does
    /// not jerk. The real player needs a non-null closestTarget, which UpdateClosestTarget sets
    /// whenever targets is not empty.
    /// </summary>
    public void Grab()
    {
        _joint.connectedBody = !isReal
            ? balancingHook.GetComponent<Rigidbody2D>()
            : closestTarget.rb;
        // Without this, the joint would compute its own distance and ignore the value set next.
        _joint.autoConfigureDistance = false;
        _joint.distance = Vector2.Distance(_t.position, !isReal
            ? balancingHook.transform.position
            : closestTarget.transform.position) - _joint.anchor.magnitude;
        _joint.enabled = true;
        _lineRd.enabled = true;

        if (isReal)
        {
            closestTarget.MarkAsHooked();
            hookedTarget = closestTarget;
            FeedbackHapticHandler.Trigger(FeedbackHapticType.ImpactMedium);
        }
        animationController.SetState(PlayerState.Hook);
    }

    public void Ungrab()
    {
        // Only the real player with an active rope can release.
        if (hookedTarget == null || !isReal || !_joint.enabled)
        {
            return;
        }

        _joint.connectedBody = null;
        _joint.enabled = false;
        _lineRd.enabled = false;
        hookedTarget.MarkNormal(false);
        hookedTarget = null;
        
        // The released target is unmarked, then closestTarget is highlighted again, which re-marks
        // it when it is the same target.
        closestTarget.MarkAsClosest();

        // E.g. releases at 3.0 s and 3.3 s with a 0.5 s cooldown: only the first gets the impulse.
        if (ropeImpulseActive &&
            Time.time - lastImpulse > ropeImpulseCooldown)
        {
            lastImpulse = Time.time;
            _rb.AddForce(Vector2.up * ropeImpulseForce, ForceMode2D.Impulse);
        }
        animationController.SetState(PlayerState.Roll);
    }

    public void AddTarget(Target t)
    {
        targets.Add(t);
    }

    /// <summary>
    /// Finds the nearest target by linear scan; on ties the earlier entry wins, and an empty list
    /// leaves tClosest null.
    /// </summary>
    private void UpdateClosestTarget()
    {
        var distance = -1f;
        Target tClosest = null;
        foreach (var t in targets)
        {
            var dist = Vector2.Distance(_t.position, t.transform.position);
            if (tClosest == null || dist < distance)
            {
                tClosest = t;
                distance = dist;
            }
        }
        // While hooked, an old closest that is neither hooked nor the new nearest loses its
        // highlight.
        if (hookedTarget != null &&
            tClosest != closestTarget &&
            closestTarget != hookedTarget)
        {
            closestTarget.MarkNormal(false);
        }
        // The hooked target keeps its hooked look, so it is only recorded and not re-marked as
        // closest.
        if (tClosest == hookedTarget)
        {
            closestTarget = tClosest;
            return;
        }
        // When the nearest changes, the old one is unmarked unless it is the hooked target.
        if (closestTarget != null &&
            closestTarget != hookedTarget &&
            closestTarget != tClosest)
        {
            closestTarget.MarkNormal(false);
        }
        closestTarget = tClosest;
        if (closestTarget != null)
        {
            closestTarget.MarkAsClosest();
        }
    }

    /// <summary>
    /// Only while the finish sprite is not visible, shows the arrow on the side where the finish
    /// lies and moves it to the finish's screen height.
    /// </summary>
    private void DrawFinishArrow()
    {
        var arrowL = GameManager.Instance.uiManager.leftArrowImg.gameObject;
        var arrowR = GameManager.Instance.uiManager.rightArrowImg.gameObject;
        var isVisible = finishLine.isVisible;
        // Side comes from the x gap to the camera object; a gap of exactly 0 counts as left.
        var isOnRight = (finishLine.transform.position - ProCamera2D.Instance.gameObject.transform.position).x > 0;
        arrowL.SetActive(!isVisible && !isOnRight);
        arrowR.SetActive(isVisible ? false : isOnRight);

        if (!isVisible)
        {
            var yPos = ProCamera2D.Instance.GetComponent<Camera>().WorldToScreenPoint(finishLine.transform.position).y;
            if (isOnRight)
            {
                arrowR.transform.SetPositionY(yPos);
            }
            else
            {
                arrowL.transform.SetPositionY(yPos);
            }

        }
    }

    private void Respawn(bool countDeath = true)
    {
        System.Action RespawnAction = () =>
        {
            if (countDeath)
            {
                // At the threshold, the skip button shows if a rewarded ad is ready; otherwise the
                // count is held one below, so every later death checks again. E.g. threshold 5:
                // the 5th death with no ad sets it back to 4.
                if (++deathCount >= nbOfDeathBeforeSkip)
                {
                    if (AdsCenter.Instance.IsRewardedReady)
                    {
                        GameManager.Instance.uiManager.ShowSkipButton();
                    }
                    else
                    {
                        deathCount = nbOfDeathBeforeSkip - 1;
                    }
                }
            }
            GameManager.Instance.analyticsManager.SendRespawn(GameManager.Instance.uiManager.progressBar.fillAmount);
            Spawn();
        };

        RespawnAction();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // A ForceFinish trigger ends the level without checkFinish's position checks or the finish
        // FX.
        if (other.gameObject.name == "ForceFinish" && !finished)
        {
            Finish();
            return;
        }
    }

    void OnTriggerStay2D(Collider2D other)
    {
        // Staying in a trigger whose name starts with CameraLimits respawns only while unhooked;
        // canRespawn stops repeats until the next spawn completes.
        if (other.gameObject.name.StartsWith("CameraLimits") && hookedTarget == null && canRespawn)
        {
            canRespawn = false;
            Respawn();
        }
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (!finished)
        {
            animationController.SetState(PlayerState.Roll);
        }

        if (other.gameObject.name == "Finish")
        {
            // Arriving while moving down is ignored here, but OnCollisionStay2D checks again
            // without this condition.
            if (_rb.velocity.y < 0f) return;
            checkFinish(other);
        }
        else
        {
            SetRotation(other);
        }

    }
    void OnCollisionStay2D(Collision2D other)
    {
        if (finished) return;

        if (other.gameObject.name == "Finish")
        {
            
            checkFinish(other);
        }
        else
        {
            SetRotation(other);
        }

    }

    /// <summary>
    /// Spins the ball as if rolling. The first contact normal is turned 90 degrees into a tangent,
    /// and the velocity is projected onto it. The projection's length times angularMultiplier
    /// becomes the angular velocity, negative when moving right. E.g. normal (0,1) and velocity
    /// (3,-1) give tangent (1,0), length 3 and -3 times the multiplier.
    /// </summary>
    void SetRotation(Collision2D other)
    {
        if (other.contacts != null && other.contacts.Length > 0)
        {
            var normal = other.contacts[0].normal;
            var side = _rb.velocity.x > 0;
            var targetAxis = new Vector2(side ? normal.y : -normal.y, side ? -normal.x : normal.x);
            var velocity = Vector3.Project(_rb.velocity, targetAxis);
            _rb.angularVelocity = velocity.magnitude * angularMultiplier * (side ? -1 : 1);
        }
    }

    private void checkFinish(Collision2D other)
    {

        // Counts only when the ball is not below the finish object.
        if (finished || _t.position.y < other.transform.position.y) return;

        var finishScale = finishLine.transform.localScale;
        // Half-width of the accepted window is size.y*scale.y + size.x*scale.x; e.g. size (4,0.5)
        // at scale (1,1) lets x be within 4.5 of the finish.
        if (_t.position.x < finishLine.transform.position.x - (finishSize.y * finishScale.y + finishSize.x * finishScale.x) ||
            _t.position.x > finishLine.transform.position.x + (finishSize.y * finishScale.y + finishSize.x * finishScale.x)) return;

        Finish(other);
    }

    void OnValidate()
    {
        if (nbOfDeathBeforeSkip <= 0)
        {
            nbOfDeathBeforeSkip = 1;
        }
    }


    private void Finish(Collision2D other = null)
    {
        // Set first so Update, the collision handlers and checkFinish stop acting on the ball.
        finished = true;
        GameManager.Instance.uiManager.updateProgressBar = false;
        GameManager.Instance.uiManager.pauseButton.SetActive(false);
        GameManager.Instance.uiManager.HideSkipButton();

        _rb.angularVelocity = 0;
        _t.up = _rb.velocity.normalized;
        var confetti = Instantiate(confettisPrefab);
        // Placed where the ball would be two frames ahead at this frame's step.
        confetti.transform.position = (Vector2)transform.position + _rb.velocity * 2 * Time.deltaTime;
        confetti.transform.up = _rb.velocity.normalized;

        // Time slow at finish
        Extensions.CountTo(1, 0.05f, 1, (val) => Extensions.SetTimeScale(val), () => {
            Sequence.Create()
                .AddRealTimeDelay(1)
                .AddAction(()=> Extensions.SetTimeScale(1))
                .AddAction(GameManager.Instance.uiManager.ShowEndGame)
                .Run();
        }, Easings.EasingFunctions.CircularEaseOut);

        // Activate confetti
        if (other != null)
        {
            // A child named FX under the finish object, when present, is switched on.
            var xConfetti = other.gameObject.transform.Find("FX");
            if (xConfetti != null)
            {
                xConfetti.gameObject.SetActive(true);
            }
        }

        // Zoom on player
        ZoomOnPlayer();

        // Releases the rope if still hooked so the joint does not hold the ball during the end
        // zoom.
        Ungrab();
        animationController.SetState(PlayerState.Finished, true);

        GameManager.Instance.uiManager.levelClearedText.gameObject.SetActive(true);

        GameManager.Instance.adsManager.ShowRatePopup();
        GameManager.Instance.analyticsManager.SendEnd();
    }

    /// <summary>
    /// Drops forward focus, eases the zoom from the captured size to cameraZoomOnEndGame over 0.5 s
    /// and widens the vertical bounds by 10 each way, e.g. 5 and -5 become 15 and -15; the next
    /// real player's Awake restores the focus and boundary fields.
    /// </summary>
    private void ZoomOnPlayer()
    {
        forwardFocus.LeftFocus = 0f;
        forwardFocus.RightFocus = 0f;
        forwardFocus.TransitionSmoothness = 0.25f;
        Extensions.CountTo(initialCameraZoom, cameraZoomOnEndGame, 0.5f, (val) => { camera.orthographicSize = val; }, null, Easings.EasingFunctions.SineEaseInOut);
        CameraBoundariesSetter cameraBoundaries = GameManager.Instance.levelManager.cameraBoundariesSetter;
        Extensions.CountTo(0, 10, 0.5f, (val) => { cameraBoundaries.bounds.TopBoundary = cameraBoundaries.topBoundary + val; cameraBoundaries.bounds.BottomBoundary = cameraBoundaries.botBoundary - val; }, null, Easings.EasingFunctions.Linear);
    }
}
