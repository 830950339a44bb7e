/*
 * Reads one command per line from standard input until the input ends, and drives the scene that
 * Scene.Build made. After each known command it prints one state line. Commands either step frames
 * (frames, down, up, graph) or change state without stepping (move, hit, enter, next). An unknown
 * command prints an error and skips the state line. The player is looked up again after each
 * command, since loading a level brings in the level's own player.
 */
using System;
using System.Globalization;
using AlreNor.Tools.Facebook;
using UnityEngine;

// The host: builds the scene, then runs frames of 1/60 s from the commands on standard input,
// one a line, printing one state line after each.
CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Scene.Build();
string line;
while ((line = Console.ReadLine()) != null)
{
    // RemoveEmptyEntries stops runs of spaces from making empty words, so a blank line gives zero
    // words and is skipped without a state line.
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;
    var player = PlayerController.player;
    switch (words[0])
    {
        case "frames":
            // A count of 0 or less steps nothing but still prints the state line.
            Scene.Frames(int.Parse(words[1]));
            break;
        case "down":
        case "up":
            // Mouse button 0 is pressed or released, then one frame is run so that scripts reading
            // the input in Update see the change.
            Input.SetMouseButton(0, words[0] == "down");
            Scene.Frames(1);
            break;
        case "move":
            // Physics is not simulated: the player is placed there.
            player._t.position = new Vector2(float.Parse(words[1]), float.Parse(words[2]));
            break;
        case "hit":
            Scene.Hit(words[1]);
            break;
        case "enter":
            var trigger = GameObject.Find(words[1]).GetComponent<Collider2D>();
            // Enter and Stay are both delivered at once, with no frame stepped between or after
            // them.
            player.gameObject.SendMessage("OnTriggerEnter2D", trigger);
            player.gameObject.SendMessage("OnTriggerStay2D", trigger);
            break;
        case "next":
            GameManager.Instance.uiManager.NextLevel();
            break;
        case "graph":
            var call = new FBDelegate(words[1]);
            // On success the result's JSON text is printed, and on failure the exception's
            // message, whenever the promise settles.
            call.ResultPromise.Then(json => Console.WriteLine(json)).Catch(e => Console.WriteLine(e.Message));
            call.StartCall();
            Scene.Frames(1);
            break;
        default:
            Console.WriteLine("unknown command: " + words[0]);
            // continue, not break, so no state line follows the error.
            continue;
    }
    player = PlayerController.player;
    var ui = GameManager.Instance.uiManager;
    Console.WriteLine($"t={Time.time:0.00} pos={(Vector2)player._t.position} closest={Name(player.closestTarget)} hooked={Name(player.hookedTarget)}" +
        $" deaths={player.deathCount} finished={player.animationController.currentState == PlayerState.Finished} endGame={ui.endGame.activeSelf}" +
        $" progress={ui.progressBar.fillAmount:0.00} arrows={(ui.leftArrowImg.gameObject.activeSelf ? "L" : "-")}{(ui.rightArrowImg.gameObject.activeSelf ? "R" : "-")}" +
        $" timeScale={Time.timeScale:0.00} background={GameManager.Instance.colorChanger.camera.backgroundColor}");
}

// A null target shows as "-" in the state line.
static string Name(UnityEngine.Object o) => o == null ? "-" : o.name;
