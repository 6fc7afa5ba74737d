using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Plays the Unity host's part: builds the scene, runs frames from typed commands and prints what a player would see.
/// Arguments, both optional: the GameManager's Round (default 0) and a random seed.
/// </summary>
public static class Program
{
    public const float FrameTime = 0.02f;
    const string Help = "commands: play | click X Y | key 1-5, a or space | wait SECONDS | quit";

    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? int.Parse(args[0]) : 0, args.Length > 1 ? int.Parse(args[1]) : Environment.TickCount);
        Console.WriteLine(Help);
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Console.WriteLine(Command(line) ? Status() : Help);
        }
    }

    /// <summary>
    /// Loads the scene: its first frame runs every Start.
    /// </summary>
    public static void Start(int round, int seed)
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        DuckScene.Build(round);
        UnityEngine.Random.InitState(seed);
        Engine.Frame(FrameTime);
        var texture = Object.FindObjectOfType<CameraController>().GetComponent<Renderer>().material.mainTexture;
        Console.WriteLine("camera rect " + Camera.main.rect + ", background: "
            + (texture is WebCamTexture webcam && webcam.isPlaying ? "webcam playing (no picture)" : "no webcam"));
        Console.WriteLine(Status());
    }

    /// <summary>
    /// Runs one command: a frame for play, click and key, S seconds of frames for wait. False for a line it does not know.
    /// </summary>
    public static bool Command(string line)
    {
        var word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var game = Object.FindObjectOfType<GameManager>();
        int frames = 1;
        if (word.Length == 1 && word[0] == "play" && game.Start_UI.activeSelf)
        {
            Object.FindObjectOfType<UIManager>().PlayButton();
        }
        else if (word.Length == 3 && word[0] == "click" && float.TryParse(word[1], out float x) && float.TryParse(word[2], out float y))
        {
            Engine.Click(x, y);
        }
        else if (word.Length == 2 && word[0] == "key" && Enum.TryParse((char.IsDigit(word[1][0]) ? "Alpha" : "") + word[1], true, out KeyCode key) && Enum.IsDefined(key))
        {
            Engine.Key(key);
        }
        else if (word.Length == 2 && word[0] == "wait" && float.TryParse(word[1], out float seconds) && seconds >= 0)
        {
            frames = (int)Math.Round(seconds / FrameTime);
        }
        else
        {
            return false;
        }
        for (; frames > 0; frames--)
        {
            Engine.Frame(FrameTime);
        }
        return true;
    }

    public static string Status()
    {
        var game = Object.FindObjectOfType<GameManager>();
        var ui = Object.FindObjectOfType<UIManager>();
        var ducks = new[] { game.CurrentBird, game.CurrentBird_2 }.Where(d => d != null).Select(d => d.name + " at " + d.transform.position);
        var screens = new[] { game.Start_UI, game.Playing_UI, game.GameOver_UI }.Where(s => s.activeSelf).Select(s => s.name);
        return $"t={Time.time:F2} Round {game.Round} wave {game.DuckNo} bullets {game.BulletCount} score {game.Score} hit {game.hit}"
            + $" shots {game.Gunshot} total {game.TotalScore} | ducks: {string.Join(", ", ducks)} | screen: {string.Join(", ", screens)}"
            + $" | tally {Marks(ui.Ducks, '.')} | bullet icons {Marks(ui.Bullets, 'o')} | dog: {(ui.Dog.activeSelf ? "up at x " + ui.Dog.transform.position.x.ToString("F2") : "-")}"
            + $" | laughing dog: {(ui.DogLaugh.activeSelf ? "up" : "-")}";
    }

    /// <summary>
    /// One mark an icon: H hit, x missed or spent, and the given mark while it is still white.
    /// </summary>
    public static string Marks(SpriteRenderer[] icons, char white) =>
        string.Concat(icons.Select(i => i.color.Equals(Color.red) ? 'H' : i.color.Equals(Color.black) ? 'x' : white));
}
