/*
 * Drives the duck-shooting game headlessly through Program's text commands ("play", "wait",
 * "click", "key") and checks the scene's managers after each step. Begin restarts the game with a
 * given round and seed, captures everything the game prints, and looks up the GameManager,
 * UIManager and SoundManager that later assertions read. Time only advances through "wait"
 * commands, so each test's sequence of waits sets when sounds, poses and spawns must have
 * happened. Printed lines from the captured console are also asserted, so log text is part of the
 * behaviour under test.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// One test for each thing the game does, through the example's scene and commands, then the rules they rest on.
public class GameTests
{
    /// <summary>
    /// Collects console output for the whole test, so output checks see every line since the first
    /// Begin.
    /// </summary>
    readonly StringWriter output = new StringWriter();
    GameManager game;
    UIManager ui;
    SoundManager sound;

    /// <summary>
    /// Calling Begin again in one test restarts the game and rebinds the three manager fields to
    /// the new scene's objects.
    /// </summary>
    void Begin(int round = 0, bool play = true, int seed = 1)
    {
        System.Console.SetOut(output);
        Program.Start(round, seed);
        game = Object.FindObjectOfType<GameManager>();
        ui = Object.FindObjectOfType<UIManager>();
        sound = Object.FindObjectOfType<SoundManager>();
        if (play)
            Run("play");
    }

    /// <summary>
    /// Every command must be accepted, since Command returns false for some input such as a second
    /// "play".
    /// </summary>
    static void Run(string line) => Assert.True(Program.Command(line));
    /// <summary>
    /// Aims at the duck's current x and y, so a duck that has moved between steps is still hit.
    /// </summary>
    static void Shoot(GameObject duck) => Run($"click {duck.transform.position.x} {duck.transform.position.y}");
    /// <summary>
    /// Lists which of the duck's first four children are active; each index stands for a pose.
    /// </summary>
    static int[] Poses(GameObject duck) => Enumerable.Range(0, 4).Where(i => duck.transform.GetChild(i).gameObject.activeSelf).ToArray();
    string Tally() => Program.Marks(ui.Ducks, '.');

    /// <summary>
    /// Polls in 0.02 s steps for at most 2000 steps, about 40 simulated seconds, then fails if the
    /// condition still does not hold.
    /// </summary>
    static void Until(System.Func<bool> done)
    {
        for (int i = 0; i < 2000 && !done(); i++)
            Run("wait 0.02");
        Assert.True(done());
    }

    [Fact]
    public void StartScreenUntilPlay()
    {
        Begin(play: false);
        Assert.True(game.Start_UI.activeSelf);
        Assert.Null(game.CurrentBird);
        Run("play");
        Assert.False(game.Start_UI.activeSelf);
        Assert.True(game.Playing_UI.activeSelf);
        Assert.Equal(1, game.DuckNo);
        // A second "play" is refused once the game is running.
        Assert.False(Program.Command("play"));
    }

    [Fact]
    public void MusicHalfASecondAfterLoading()
    {
        Begin(play: false);
        // 0.46 s is too early and 0.52 s is late enough, which brackets the music start at half a
        // second.
        Run("wait 0.46");
        Assert.False(sound.Music_1.isPlaying);
        Run("wait 0.06");
        Assert.True(sound.Music_1.isPlaying);
        Assert.False(sound.Music_2.isPlaying);
    }

    [Fact]
    public void AWaveSpawnsOneFlyingDuck()
    {
        Begin();
        var duck = game.CurrentBird;
        Assert.Equal("Duck1", duck.name);
        Assert.Contains(game.points, p => (p - duck.transform.position).magnitude < 0.1f);
        Assert.Equal(new[] { 0 }, Poses(duck));
        Assert.Equal(3, game.BulletCount);
        Assert.Equal("ooo", Program.Marks(ui.Bullets, 'o'));
        Assert.Contains("Round 0", output.ToString());
    }

    [Fact]
    public void TwoDuckWavesWaitForBoth()
    {
        Begin(11);
        var (one, two) = (game.CurrentBird, game.CurrentBird_2);
        Assert.Equal("Duck2", two.name);
        // Two-duck waves place their ducks more than one unit apart horizontally.
        Assert.True(System.Math.Abs(one.transform.position.x - two.transform.position.x) > 1);
        Assert.Equal(2f, one.GetComponent<Bird>().speed);
        Shoot(one);
        Run("wait 3");
        // After the first duck is gone the wave has not advanced; DuckNo only reaches 2 once the
        // second duck is also gone.
        Assert.True(one == null);
        Assert.Equal(1, game.DuckNo);
        Until(() => two == null);
        Assert.Equal(2, game.DuckNo);
        // Round 20 spawns no duck and leaves DuckNo at 0.
        Begin(20);
        Assert.Null(game.CurrentBird);
        Assert.Equal(0, game.DuckNo);
    }

    [Fact]
    public void DuckFlightTurnsWhenMovingLeft()
    {
        Begin(4);
        var bird = game.CurrentBird.GetComponent<Bird>();
        Assert.Equal(4f, bird.speed);
        var before = bird.transform.position;
        for (int i = 0; i < 150; i++)
        {
            Run("wait 0.02");
            var now = bird.transform.position;
            // At speed 4 and a 0.02 s step a duck moves at most 0.08 units per frame; the lower
            // bound proves it never stands still.
            Assert.InRange((now - before).magnitude, 1e-6f, 4f * 0.02f + 1e-4f);
            // Facing flips to 180 degrees only while moving left; the before.x of exactly 0 case
            // is excluded from that expectation.
            Assert.Equal(now.x < before.x && before.x != 0 ? 180f : 0f, bird.transform.rotation.eulerAngles.y);
            Assert.InRange(now.y, -2f, 1.5f);
            before = now;
        }
    }

    [Fact]
    public void FlyAwayLaughsOnceAWave()
    {
        Begin();
        var duck = game.CurrentBird;
        // 5.1 s without a hit is enough for the duck to start flying away.
        Run("wait 5.1");
        Assert.True(duck.GetComponent<Bird>().flyAway);
        Assert.True(ui.DogLaugh.activeSelf);
        Assert.True(sound.FlyAway.isPlaying);
        Run("wait 2.1");
        Assert.False(ui.DogLaugh.activeSelf);
        Until(() => duck == null);
        Assert.Equal("x.........", Tally());
        Assert.Equal(2, game.DuckNo);
        // The next wave's escape shows the laugh again, so the laugh is per wave rather than once
        // per game.
        Until(() => ui.DogLaugh.activeSelf);
    }

    [Fact]
    public void ShotsSpendBulletsUntilNoneAreLeft()
    {
        Begin();
        Run("click -10 4");
        // The crosshair's child lands at the clicked x and y on a fixed depth of 19.5.
        Assert.Equal(new Vector3(-10, 4, 19.5f), Object.FindObjectOfType<CrossHair>().transform.GetChild(0).position);
        Assert.True(sound.Shoot.isPlaying);
        Assert.Equal("oox", Program.Marks(ui.Bullets, 'o'));
        Run("click -10 4");
        Run("click -10 4");
        Shoot(game.CurrentBird);
        // With no bullets left, a shot at the duck counts neither as a gunshot nor as a hit:
        // Gunshot stays 3, Score stays 0 and BulletCount goes to -1.
        Assert.Equal((3, -1, 0), (game.Gunshot, game.BulletCount, game.Score));
    }

    [Fact]
    public void AHitDuckFallsAndTheNextWaveStarts()
    {
        Begin();
        var duck = game.CurrentBird;
        Shoot(duck);
        Shoot(duck);
        // A second shot on an already hit duck costs a bullet and a gunshot but adds no score or
        // hit.
        Assert.Equal((100, 1, 2), (game.Score, game.hit, game.Gunshot));
        Assert.Equal(new[] { 2 }, Poses(duck));
        // The damage sound and physics fall start between 0.7 s and 0.82 s after the hit; until
        // then the body stays kinematic.
        Run("wait 0.7");
        Assert.False(sound.Damage.isPlaying);
        Assert.True(duck.GetComponent<Rigidbody>().isKinematic);
        Run("wait 0.12");
        Assert.True(sound.Damage.isPlaying);
        Assert.False(duck.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(new[] { 3 }, Poses(duck));
        float y = duck.transform.position.y;
        Run("wait 1.9");
        Assert.True(duck.transform.position.y < y);
        // The duck is destroyed about 2.8 s after the hit, and the next wave refills the three
        // bullets.
        Run("wait 0.1");
        Assert.True(duck == null);
        Assert.Equal("H.........", Tally());
        Assert.Equal((2, 3), (game.DuckNo, game.BulletCount));
        Assert.Equal("ooo", Program.Marks(ui.Bullets, 'o'));
    }

    [Fact]
    public void LastBulletMissedSendsTheDuckAway()
    {
        Begin();
        var bird = game.CurrentBird.GetComponent<Bird>();
        Run("click -10 4");
        Run("click -10 4");
        Assert.False(bird.flyAway);
        // Missing with the third and last bullet sends the duck away and marks the wave as missed.
        Run("click -10 4");
        Assert.True(bird.flyAway);
        Assert.Equal("x.........", Tally());
    }

    [Fact]
    public void TheDogFetchesWhatLands()
    {
        Begin();
        var duck = game.CurrentBird;
        Shoot(duck);
        Until(() => ui.Dog.activeSelf);
        // The dog appears at the landed duck's x and stays visible for about two seconds.
        Assert.Equal(duck.transform.position.x, ui.Dog.transform.position.x);
        Assert.True(sound.Grab.isPlaying);
        Assert.Contains("triger  Duck1", output.ToString());
        Run("wait 1.98");
        Assert.True(ui.Dog.activeSelf);
        Run("wait 0.04");
        Assert.False(ui.Dog.activeSelf);
    }

    [Fact]
    public void GameOverAfterTenWaves()
    {
        Begin();
        for (int wave = 0; wave < 10; wave++)
        {
            Assert.False(game.GameOver_UI.activeSelf);
            Shoot(game.CurrentBird);
            // 2.9 s per wave is enough for a hit duck to fall, be destroyed and the next wave to
            // spawn.
            Run("wait 2.9");
        }
        Assert.Equal("HHHHHHHHHH", Tally());
        // Ten hits at 100 points each give a total of 1000.
        Assert.Equal(1000, game.TotalScore);
        Assert.False(game.Playing_UI.activeSelf);
        Assert.True(game.GameOver_UI.activeSelf);
        Assert.True(sound.Music_2.isPlaying);
    }

    [Fact]
    public void SoundKeysPlayTheFirstFiveSources()
    {
        Begin(play: false);
        for (int k = 1; k <= 5; k++)
        {
            Run("key " + k);
            Assert.True(sound.adios[k - 1].isPlaying);
        }
    }

    [Fact]
    public void WebcamBackgroundPlays()
    {
        Begin(play: false);
        var texture = Object.FindObjectOfType<CameraController>().GetComponent<Renderer>().material.mainTexture;
        Assert.True(Assert.IsType<WebCamTexture>(texture).isPlaying);
    }

    [Fact]
    public void CameraFitsThePicture()
    {
        // The first case is a 4:3 screen and the second a 21:9 one; rounding to three places keeps
        // float noise out of the comparison.
        Assert.Equal(new[] { 0f, 0.125f, 1f, 0.749f }, Fit(1024, 768));
        Assert.Equal(new[] { 0.125f, 0f, 0.751f, 1f }, Fit(2560, 1080));
    }

    static float[] Fit(int width, int height)
    {
        // Builds the scene directly instead of through Program.Start, then one frame lets the
        // camera react to the new screen size.
        DuckScene.Build(0);
        (Screen.width, Screen.height) = (width, height);
        Engine.Frame(Program.FrameTime);
        var r = Camera.main.rect;
        return new[] { r.x, r.y, r.width, r.height }.Select(v => (float)System.Math.Round(v, 3)).ToArray();
    }

    [Fact]
    public void DebugKeysOnADuck()
    {
        Begin();
        var duck = game.CurrentBird;
        Run("key 2");
        Assert.Equal(new[] { 1 }, Poses(duck));
        Run("key 4");
        Assert.Equal(new[] { 3 }, Poses(duck));
        Run("key a");
        Assert.True(duck.GetComponent<Bird>().flyAway);
    }

    [Fact]
    public void PublicCalls()
    {
        Begin();
        var duck = game.CurrentBird;
        game.DuckAnimationControl(1, 1);
        Assert.Equal(new[] { 1 }, Poses(duck));
        game.DisableAllDuckChild(1);
        Assert.Empty(Poses(duck));
        game.DestroyDuck();
        Run("wait 0.02");
        Assert.True(duck == null);
    }

    [Fact]
    public void RandomExceptNeverGivesTheFirstDucksPoint()
    {
        Begin(play: false);
        // 200 draws from 0 to 5 with 2 excluded produce exactly 0, 1, 3 and 4, so the upper bound
        // is exclusive and the excluded value never appears.
        Assert.Equal(new[] { 0, 1, 3, 4 }, Enumerable.Range(0, 200).Select(_ => game.RandomExcept(0, 5, 2)).Distinct().OrderBy(n => n));
    }

    [Fact]
    public void TwoEscapingDucksLaughOnce()
    {
        Begin(11);
        Until(() => game.DuckNo == 2);
        // When both ducks of a wave escape, the fly-away sound is printed only once.
        Assert.Single(output.ToString().Split('\n'), line => line.Trim() == "sound: fly-away");
    }
}
