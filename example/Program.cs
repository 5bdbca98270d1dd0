/*
 * Plays one scripted run of the level and prints what the scripts computed at each step. It sets
 * the save folder, starts the game through Level.Play and runs the intro, then swipes, lands,
 * taps, lets the lance hit one orc, collects a coin and lets the second orc touch the player.
 * Finally it prints the hud texts and the saved best scores, lists every logged script error, and
 * returns 1 if there were any, else 0.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: plays one level run as the engine would, on the engine stand-in, and prints what the
/// scripts computed. The save folder is the first argument, else a default one.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        // This is set before Level.Play, so the save scripts read and write under this folder from
        // the start.
        Application.persistentDataPath = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "knight-runner-example");
        Level.Play();
        Game game = GameObject.Find("GameManager").GetComponent<Game>();
        GameObject player = GameObject.Find("Player");

        // At the default 1/60 s per frame, 6.5 s is 390 frames.
        Engine.Run(6.5f);
        Console.WriteLine("After the intro: speed " + game.speed + ", distance " + GameObject.FindWithTag("TravelScore").GetComponent<TextMesh>().text);

        // A swipe is one Moved frame with an upward delta of 20, then one Ended frame.
        Level.Touch(TouchPhase.Moved, 20);
        Level.Touch(TouchPhase.Ended);
        Console.WriteLine("Swipe up: the rider jumps at " + player.rigidbody2D.velocity.y + " units/s");
        Engine.Run(0.6f);
        // Engine.Frame steps no physics, so the jump is ended by zeroing the velocity by hand
        // before the landing check.
        player.rigidbody2D.velocity = Vector2.zero;
        Engine.Run(0.1f);
        Console.WriteLine("Landed: grounded " + player.GetComponent<PlayerControl>().grounded);

        // The tap is an Ended touch on finger 1 with no drag, at this mouse position.
        Input.mousePosition = new Vector3(400, 240, 0);
        Level.Touch(TouchPhase.Ended, 0, 1);
        Console.WriteLine("Tap: lance thrust, dashing " + game.Dashing + " at speed " + game.speed);

        GameObject orc = GameObject.Find("Orc");
        // A frame follows each contact so that Update and coroutines can react before the result
        // is read.
        Level.Contact(GameObject.Find("Lance1").GetComponent<BoxCollider2D>(), orc.GetComponent<BoxCollider2D>());
        Engine.Frame();
        Console.WriteLine("Lance meets an orc: it dies (" + orc.GetComponent<Animator>().GetBool("die") + ") and throws coins");

        // The coin is found by the "(Clone)" name that Engine.Copy gives to copies.
        GameObject coin = GameObject.Find("Coin(Clone)");
        Level.Contact(player.GetComponent<BoxCollider2D>(), coin.GetComponent<CircleCollider2D>());
        Engine.Run(1f);

        Level.Contact(player.GetComponent<BoxCollider2D>(), GameObject.Find("Orc1").GetComponent<BoxCollider2D>());
        Engine.Frame();

        Console.WriteLine("Distance: " + GameObject.FindWithTag("TravelScore").GetComponent<TextMesh>().text);
        Console.WriteLine("Coins: " + GameObject.FindWithTag("CoinScore").GetComponent<TextMesh>().text);
        Console.WriteLine("End score: " + GameObject.FindWithTag("endscore").GetComponent<TextMesh>().text);
        // The file is read back from the same folder the run saved into.
        PlayerSaveData saved = PlayerSave.PlayerPrefsSerializer.Load(Path.Combine(Application.persistentDataPath, "data.xml"));
        int level = StaticVariables.currentLevelIndex;
        // Only the first five scores of the current level are shown.
        Console.WriteLine("Best scores of level " + level + " in the saved file: " + string.Join(", ", saved.levelList[level].highScores.Take(5)));
        Console.WriteLine("Script errors: " + (Engine.Errors.Count == 0 ? "none" : Engine.Errors.Count.ToString()));
        foreach (string error in Engine.Errors) Console.WriteLine(error);
        return Engine.Errors.Count == 0 ? 0 : 1;
    }
}
