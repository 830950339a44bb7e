/*
 * Builds the whole game world under one root that stays inactive until every field is wired, then
 * activates it so the components wake with their references set. The root holds the camera, the
 * managers, the UI, two colour palettes and an inactive Prefabs object. That object holds the
 * Level template, which includes a player. LevelManager later clones that template, so whatever is
 * placed under Level is what each loaded level contains. Frames steps the engine at a fixed rate.
 * Hit plays the physics engine's part by sending collision messages to both sides of a contact.
 */
using AlreNor.Services.ExternalServices.Ads;
using AlreNor.Services.ExternalServices.Analytics;
using Com.LuisPedroFonseca.ProCamera2D;
using Facebook.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds what the engine's scene would hold, in a fresh scene, then wakes it.
/// </summary>
public static class Scene
{
    public static void Build()
    {
        EngineLoop.Reset();
        // A portrait screen gives the camera an aspect of 1080/1920 = 0.5625. With
        // orthographicSize 10 the view is 20 units high and 11.25 wide.
        Screen.width = 1080;
        Screen.height = 1920;
        var world = new GameObject("World");
        world.SetActive(false);
        var w = world.transform;

        var cameraObject = Make("Camera", w);
        var camera = cameraObject.AddComponent<Camera>();
        camera.orthographicSize = 10;
        cameraObject.AddComponent<ProCamera2D>();
        cameraObject.AddComponent<ProCamera2DForwardFocus>();

        var managers = Make("GameManager", w);
        var game = managers.AddComponent<GameManager>();
        // All managers share one object and are wired into GameManager's fields by hand here.
        // GameManager.Instance itself is set only when the world wakes.
        var ui = game.uiManager = managers.AddComponent<UIManager>();
        game.levelManager = managers.AddComponent<LevelManager>();
        game.shopManager = managers.AddComponent<ShopManager>();
        game.analyticsManager = managers.AddComponent<AnalyticsManager>();
        // It is added after AnalyticsManager but is still found, because AnalyticsManager looks it
        // up with GetComponent in Awake, which runs only at activation.
        managers.AddComponent<TenjinProvider>();
        game.adsManager = managers.AddComponent<AdsManager>();
        var colors = game.colorChanger = managers.AddComponent<ColorChanger>();
        game.levelManager.cameraBoundariesSetter = managers.AddComponent<CameraBoundariesSetter>();
        // The setter lives on the managers object, but the boundaries it drives sit on the camera
        // object.
        game.levelManager.cameraBoundariesSetter.bounds = cameraObject.AddComponent<ProCamera2DNumericBoundaries>();
        var ads = Make("Ads", w);
        ads.AddComponent<AdsCenter>();
        // AdsCenter looks up its IAdsProvider with GetComponent on its own object, so the provider
        // is added to the same object.
        ads.AddComponent<MoPubProvider>();
        Make("EventSystem", w).AddComponent<EventSystem>();

        ui.inGameCanvas = Make("InGameCanvas", w);
        var canvas = ui.inGameCanvas.transform;
        ui.pauseButton = Make("PauseButton", canvas);
        ui.skipButton = Make("SkipButton", canvas);
        ui.leftArrowImg = Make("LeftArrow", canvas).AddComponent<Image>();
        ui.rightArrowImg = Make("RightArrow", canvas).AddComponent<Image>();
        ui.progressBar = Make("ProgressBar", canvas).AddComponent<Image>();
        ui.levelClearedText = Make("LevelCleared", canvas).AddComponent<TextMeshProUGUI>();
        // The level-cleared text and the end screen start hidden. UIManager.NextLevel hides them
        // again after a level is cleared.
        ui.levelClearedText.gameObject.SetActive(false);
        ui.endGame = Make("EndGame", w);
        ui.endGame.AddComponent<EndGameUIBehavior>();
        ui.endGame.SetActive(false);
        game.adsManager.ratePopup = Make("RatePopup", w);
        game.adsManager.ratePopup.SetActive(false);

        colors.camera = camera;
        // The skip button's Image is created here because ColorChanger.SetLevelColor paints
        // skipButtonBG.
        colors.skipButtonBG = ui.skipButton.AddComponent<Image>();
        colors.effectBackground = Make("EffectBackground", w).AddComponent<SpriteRenderer>();
        colors.shadow = Make("Shadow", w).AddComponent<SpriteRenderer>();
        colors.targetsBackground = Make("TargetsBackground", w).AddComponent<SpriteRenderer>();
        colors.finishLight = Make("FinishLight", w).AddComponent<SpriteRenderer>();
        colors.wallsReflection = Make("WallsReflection", w).AddComponent<SpriteRenderer>();
        // With two palettes, SetLevelColor(-1) alternates 0, 1, 0, and so on. Only the camera and
        // skip-button colours are set; the other fields keep their defaults.
        colors.levelColors = new[]
        {
            new LevelColors { CameraBackgroundColor = new Color(0.2f, 0.4f, 0.8f), SkipButtonBGColor = new Color(1, 1, 1) },
            new LevelColors { CameraBackgroundColor = new Color(0.9f, 0.5f, 0.2f), SkipButtonBGColor = new Color(0, 0, 0) }
        };
        // Palette 0's background is applied directly, matching ColorChanger's starting index of 0
        // without calling SetLevelColor.
        camera.backgroundColor = colors.levelColors[0].CameraBackgroundColor;
        // Blank placeholders for the art.
        game.shopManager.selected = new Skin { fallingSprite = new Sprite(), animatorController = new RuntimeAnimatorController() };

        var prefabs = Make("Prefabs", w);
        // Prefabs stays inactive, so the template level and its player never wake. Only the clones
        // that LevelManager instantiates at the root do.
        prefabs.SetActive(false);
        var level = Make("Level", prefabs.transform);
        var l = level.transform;
        Make("Spawn", l);
        Make("StartCamera", l, -5, 0);
        Make("EndCamera", l, 40, 0);
        // Along x, the targets sit at 3, 10 and 18, the bumper at 24 and the finish at 30, so a
        // run from the spawn at x 0 meets them in that order.
        MakeTarget("Target1", l, 3, 4);
        MakeTarget("Target2", l, 10, 5);
        MakeTarget("Target3", l, 18, 4);
        var finish = Make("Finish", l, 30, -2);
        finish.AddComponent<FinishScript>();
        finish.AddComponent<SpriteRenderer>().size = new Vector2(2, 1);
        // FX is placed at the finish's own world position and starts hidden.
        Make("FX", finish.transform, 30, -2).SetActive(false);
        var bumper = Make("Bumper", l, 24, -3);
        bumper.AddComponent<Animator>();
        // A bounciness of 0.5 is set on the bumper's collider material.
        bumper.AddComponent<CapsuleCollider2D>().sharedMaterial = new PhysicsMaterial2D { bounciness = 0.5f };
        var bumperController = bumper.AddComponent<BumperAnimationController>();
        bumperController.overrideBounciness = true;
        bumperController.forceBounce = true;
        Make("CameraLimits", l, 0, -20).AddComponent<Collider2D>();

        var player = Make("Player", l);
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<CircleCollider2D>();
        // The spring joint and the line renderer start disabled.
        player.AddComponent<SpringJoint2D>().enabled = false;
        player.AddComponent<LineRenderer>().enabled = false;
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<Animator>();
        var controller = player.AddComponent<PlayerController>();
        controller.animationController = player.AddComponent<PlayerAnimationController>();
        controller.spawnFX = Make("SpawnFX", prefabs.transform);
        controller.spawnFX.AddComponent<ParticleSystem>().main.duration = 0.4f;
        controller.confettisPrefab = Make("Confetti", prefabs.transform);
        controller.cameraZoomOnEndGame = 6;
        Make("Trail", player.transform).AddComponent<TrailRenderer>().time = 0.5f;
        // Instantiate on a component clones its whole GameObject, children included. The copy at x
        // -3 therefore carries everything added to Player so far, including the Trail, and gets a
        // hook 3 units above it.
        var copy = Object.Instantiate(controller, new Vector3(-3, 0, 0), Quaternion.identity, l);
        copy.name = "BalancingCopy";
        copy.balancingHook = Make("Hook", l, -3, 3).AddComponent<Rigidbody2D>();
        // With one level, currentLevel % 1 is always 0, so each NextLevel reloads this same level.
        game.levelManager.levels = new[] { level };

        // The "me" route answers with this JSON, so "graph me" prints it; any other route gives an
        // error.
        FB.Graph["me"] = "{\"id\":\"1\",\"name\":\"Player One\"}";
        // Activation wakes everything at once, and LevelManager's Start then loads the first level
        // copy.
        world.SetActive(true);
    }

    /// <summary>Runs n frames of 1/60 s.</summary>
    public static void Frames(int n)
    {
        // A count of 0 or less steps nothing.
        for (var i = 0; i < n; i++) EngineLoop.Step(1f / 60);
    }

    /// <summary>The physics engine's part: the player touches the named object from above.</summary>
    public static void Hit(string name)
    {
        var player = PlayerController.player.gameObject;
        var other = GameObject.Find(name);
        // A normal of Vector2.up means the contact pushes the player upward, i.e. the player
        // landed on top. The player gets Enter then Stay, both in the same call.
        var hit = new Collision2D { gameObject = other, contacts = new[] { new ContactPoint2D { normal = Vector2.up } } };
        player.SendMessage("OnCollisionEnter2D", hit);
        player.SendMessage("OnCollisionStay2D", hit);
        // The other object gets only Enter, with the player as the other side and the opposite
        // normal (0, -1).
        other.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = player, contacts = new[] { new ContactPoint2D { normal = new Vector2(0, -1) } } });
    }

    static GameObject Make(string name, Transform parent, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        // Position is set after parenting, so x and y are world coordinates whatever the parent's
        // position is.
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    static void MakeTarget(string name, Transform parent, float x, float y)
    {
        var target = Make(name, parent, x, y);
        target.AddComponent<Animator>();
        target.AddComponent<SpriteRenderer>();
        target.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        // The halo is made at the target's own x and y, which places it on the target, because
        // Make takes world coordinates.
        target.AddComponent<Target>().halo = Make("Halo", target.transform, x, y);
    }
}
