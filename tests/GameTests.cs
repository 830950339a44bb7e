using System;
using System.Collections.Generic;
using System.Linq;
using AlreNor.Libs.JSON;
using AlreNor.Services.ExternalServices.Ads;
using AlreNor.Services.ExternalServices.Analytics;
using AlreNor.Tools.Facebook;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using Xunit;
using static Scene;

public class GameTests : SceneTest
{
    [Fact]
    public void TapHooksNearestTargetAndReleaseLetsGoWithAKick()
    {
        // Press sets button 0 and runs one frame, and Step turns that into GetMouseButtonDown for
        // exactly that frame, so each Press is one edge.
        var joint = Player.GetComponent<SpringJoint2D>();
        Press(true);
        Assert.Equal("Target1", Player.hookedTarget.name);
        Assert.True(joint.enabled);
        // State 2 goes with the hooked target; after the release below it drops to 0.
        Assert.Equal(2, State("Target1"));

        // Swinging near another target highlights it; the hooked one keeps its state.
        Player._t.position = new Vector2(10, 4);
        Frames(1);
        Assert.Equal(1, State("Target2"));
        Assert.Equal(2, State("Target1"));

        Press(false);
        Assert.Null(Player.hookedTarget);
        Assert.False(joint.enabled);
        Assert.Equal(0, State("Target1"));
        // The release kick shows as exactly ropeImpulseForce on y, compared to 5 decimal places.
        Assert.Equal(Player.ropeImpulseForce, Player._rb.velocity.y, 5);
    }

    [Fact]
    public void ReleaseKickComesAtMostOncePerCooldown()
    {
        Press(true);
        Press(false);
        Press(true);
        Press(false);
        // Two press and release pairs within four frames give one kick, not two.
        Assert.Equal(Player.ropeImpulseForce, Player._rb.velocity.y, 5);
        Frames(30);
        Press(true);
        Press(false);
        // After 30 more frames the cooldown is over, so a second kick adds to the first: y becomes
        // 2 × ropeImpulseForce.
        Assert.Equal(2 * Player.ropeImpulseForce, Player._rb.velocity.y, 5);
    }

    [Fact]
    public void FallRespawnsAtSpawnAndHoldsDeathsOneShortWithoutRewardedAd()
    {
        // y -150 lies far below the level; two frames are enough to count the fall as a death.
        Player._t.position = new Vector2(15, -150);
        Frames(2);
        Assert.Equal(1, Player.deathCount);
        // Parked out of sight while the first part of the spawn effect plays.
        Assert.NotEqual(Player.startingPos, (Vector2)Player._t.position);
        Frames(20);
        Assert.Equal(Player.startingPos, (Vector2)Player._t.position);
        // The respawn analytics event is matched as the exact text written to the captured
        // console.
        Assert.Contains("FB.LogAppEvent level valueToSum=0.5 {\"name\":\"respawn\",\"key2\":\"1\"}", log.ToString());

        for (var i = 0; i < Player.nbOfDeathBeforeSkip; i++)
        {
            Player._t.position = new Vector2(0, -150);
            Frames(20);
        }
        // With N as nbOfDeathBeforeSkip, 1 + N falls leave deathCount at N − 1, and the skip
        // button stays hidden.
        Assert.Equal(Player.nbOfDeathBeforeSkip - 1, Player.deathCount);
        Assert.False(UI.skipButton.activeSelf);
    }

    [Fact]
    public void CameraLimitsRespawnOnlyWhenNotHookedAndOncePerSpawn()
    {
        var limits = GameObject.Find("CameraLimits").GetComponent<Collider2D>();
        Press(true);
        // Trigger contacts are sent by hand; while hooked, touching the camera limits costs no
        // life.
        Player.gameObject.SendMessage("OnTriggerStay2D", limits);
        Assert.Equal(0, Player.deathCount);

        Press(false);
        Player.gameObject.SendMessage("OnTriggerStay2D", limits);
        Player.gameObject.SendMessage("OnTriggerStay2D", limits);
        // Two contacts after the release count one death, so a single spawn is not killed twice.
        Assert.Equal(1, Player.deathCount);
    }

    [Fact]
    public void LandingOnFinishFinishesThenShowsEndGameAtNormalSpeed()
    {
        // Land puts the player at (30, -1.5) and sends the touch through Hit; the theory below
        // moves x to 33.5 or y to -2.5 and no finish follows.
        Land("Finish", 30, -1.5f);
        Assert.Equal(PlayerState.Finished, Player.animationController.currentState);
        Assert.Contains("{\"name\":\"end\",\"key2\":\"1\"}", log.ToString());
        Frames(60);
        // 60 frames after landing, time runs below 0.1 of normal speed and the end screen is still
        // hidden; 70 frames later it shows at timeScale 1.
        Assert.True(Time.timeScale < 0.1f);
        Assert.False(UI.endGame.activeSelf);
        Frames(70);
        Assert.True(UI.endGame.activeSelf);
        Assert.Equal(1, Time.timeScale);
    }

    [Theory]
    [InlineData(33.5f, -1.5f)]
    [InlineData(30, -2.5f)]
    public void LandingOutsideFinishRangeOrFromBelowDoesNotFinish(float x, float y)
    {
        Land("Finish", x, y);
        Assert.NotEqual(PlayerState.Finished, Player.animationController.currentState);
    }

    [Fact]
    public void EndGameButtonLoadsNextLevelAndPalette()
    {
        var first = Player;
        var bounds = GameObject.Find("Camera").GetComponent<ProCamera2DNumericBoundaries>();
        Land("Finish", 30, -1.5f);
        Frames(200);
        Assert.Equal(15, bounds.TopBoundary, 3);

        UI.NextLevel();
        Assert.True(first == null);
        Assert.Equal(0, Player.deathCount);
        // The boundaries change from a top of 15 on the first level to (-5, 40, 5) on the next.
        Assert.Equal((-5f, 40f, 5f), (bounds.LeftBoundary, bounds.RightBoundary, bounds.TopBoundary));
        // The camera background is expected to come from palette index 1 after one level change.
        Assert.Equal(GameManager.Instance.colorChanger.levelColors[1].CameraBackgroundColor, GameObject.Find("Camera").GetComponent<Camera>().backgroundColor);
    }

    [Fact]
    public void BalancingCopyHooksItsHookOneFrameAfterWaking()
    {
        GameManager.Instance.levelManager.NextLevel();
        // Single fails unless exactly one PlayerController in the scene has isReal false.
        var copy = UnityEngine.Object.FindObjectsOfType<PlayerController>().Single(p => !p.isReal);
        var joint = copy.GetComponent<SpringJoint2D>();
        Assert.False(joint.enabled);
        Frames(1);
        // The joint is off right after loading and on after one frame, tied to the copy's
        // balancingHook.
        Assert.True(joint.enabled);
        Assert.Same(copy.balancingHook, joint.connectedBody);
    }

    [Fact]
    public void BumperBouncesWithForceImpulseAndOverridesACopyOfItsMaterial()
    {
        var bumper = GameObject.Find("Bumper");
        Player._rb.velocity = new Vector2(5, -5);
        bumper.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = Player.gameObject });
        Assert.Equal(1, bumper.GetComponent<Animator>().GetInteger("Bounce"));
        // A contact at velocity (5, -5) leaves (1, 1), and the Animator's Bounce integer is set to
        // 1.
        Assert.Equal(new Vector2(1, 1), Player._rb.velocity);

        var shared = GameManager.Instance.levelManager.levels[0].transform.Find("Bumper").GetComponent<CapsuleCollider2D>().sharedMaterial;
        Assert.Equal(0.5f, shared.bounciness);
        // The level template's collider keeps bounciness 0.5 while the scene's bumper has 1.3, so
        // the bumper changed a copy, not the shared material.
        Assert.Equal(1.3f, bumper.GetComponent<CapsuleCollider2D>().sharedMaterial.bounciness);
    }

    [Fact]
    public void ArrowPointsAtFinishOffCameraAtItsScreenHeight()
    {
        Assert.True(UI.rightArrowImg.gameObject.activeSelf);
        Assert.False(UI.leftArrowImg.gameObject.activeSelf);
        // At the start only the right arrow shows, at screen height 768.
        Assert.Equal(768, UI.rightArrowImg.transform.position.y, 3);

        GameObject.Find("Camera").transform.position = new Vector2(30, 0);
        Frames(1);
        // With the camera at x 30, neither arrow is shown.
        Assert.False(UI.rightArrowImg.gameObject.activeSelf || UI.leftArrowImg.gameObject.activeSelf);
    }

    [Fact]
    public void ProgressFillsTowardFinishAndEmptiesOnRespawn()
    {
        Player._t.position = new Vector2(15, 0);
        Frames(1);
        // At x 15 the bar is expected half full, 0.5 to 3 decimal places; one frame after a fall
        // it is back to 0.
        Assert.Equal(0.5f, UI.progressBar.fillAmount, 3);
        Player._t.position = new Vector2(15, -150);
        Frames(1);
        Assert.Equal(0, UI.progressBar.fillAmount);
    }

    [Fact]
    public void SelectedSkinIsOnThePlayer()
    {
        var skin = GameManager.Instance.shopManager.selected;
        // The skin's sprite and animator controller must be the same instances on the player, not
        // copies.
        Assert.Same(skin.fallingSprite, Player.GetComponent<SpriteRenderer>().sprite);
        Assert.Same(skin.animatorController, Player.GetComponent<Animator>().runtimeAnimatorController);
    }

    [Fact]
    public void HookedTargetKeepsItsStateWhenMarkedClosest()
    {
        var target = GameObject.Find("Target3").GetComponent<Target>();
        target.MarkAsHooked();
        target.MarkAsClosest();
        // Marking as closest after hooking keeps state 2 and still shows the halo.
        Assert.Equal(2, State("Target3"));
        Assert.True(target.halo.activeSelf);
    }

    [Fact]
    public void InterstitialLoadHandsBackAPromiseBeforeAnyDisplay()
    {
        // LoadInterstitial must return a promise at once, with no ad displayed first.
        Assert.NotNull(GameObject.Find("Ads").GetComponent<MoPubProvider>().LoadInterstitial());
    }

    [Fact]
    public void FacebookEventSplitsItsKeyAndTakesTheValueOut()
    {
        var parameters = new Dictionary<string, object> { { "value", 0.5f } };
        new FacebookAnalytics().SendEvent("level:start:5", parameters);
        Assert.Equal("start", parameters["name"]);
        Assert.Equal("5", parameters["key2"]);
        // Key "level:start:5" gives name "start" and key2 "5", and the float value is taken out of
        // the dictionary.
        Assert.False(parameters.ContainsKey("value"));
        // An int value of 1 does not pass as float, so the call throws InvalidCastException.
        Assert.Throws<InvalidCastException>(() => new FacebookAnalytics().SendEvent("level:start:5", new Dictionary<string, object> { { "value", 1 } }));
    }

    [Fact]
    public void GraphCallResolvesKnownRouteAndRejectsUnknownOne()
    {
        JSONObject me = null;
        Exception error = null;
        var known = new FBDelegate("me");
        known.ResultPromise.Then(json => me = json);
        known.StartCall();
        var unknown = new FBDelegate("nosuch");
        unknown.ResultPromise.Catch(e => error = e);
        unknown.StartCall();
        // Both promises are checked after one frame: "me" resolves with name "Player One", and
        // "nosuch" rejects with an error naming the route.
        Frames(1);
        Assert.Equal("Player One", me["name"].Value);
        Assert.Contains("nosuch", error.Message);
    }
}
