using System.IO;
using UnityEngine;
using Xunit;
using static Scene;

// The stand-in's scene is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from the example's scene, freshly built, with the level loaded and the player
/// spawned and past its first rope cooldown.
/// </summary>
public abstract class SceneTest
{
    protected readonly StringWriter log = new StringWriter();

    protected SceneTest()
    {
        System.Console.SetOut(log);
        PlayerController.camera = null;
        PlayerController.player = null;
        Build();
        Frames(40);
    }

    protected static PlayerController Player => PlayerController.player;
    protected static UIManager UI => GameManager.Instance.uiManager;

    protected static void Press(bool down)
    {
        Input.SetMouseButton(0, down);
        Frames(1);
    }

    protected static int State(string name) => GameObject.Find(name).GetComponent<Animator>().GetInteger("State");

    /// <summary>The player is placed at (x, y) and touches the named object.</summary>
    protected static void Land(string name, float x, float y)
    {
        Player._t.position = new Vector2(x, y);
        Hit(name);
    }
}
