/*
 * Builds a fresh scene for the stub engine, since every new GameObject joins Engine.scene as soon
 * as it is made. It adds a camera, a background, sounds, the game and UI managers with their
 * screens and icons, a crosshair, the ground and three bird prefabs, and sets the fields their
 * behaviours read. No behaviour runs here: every Start waits for the host's first Engine.Frame, so
 * all these fields are set by then.
 */
using UnityEngine;

/// <summary>
/// Builds in code what the game's scene and its prefabs hold, with blank placeholders for art and sound.
/// Screen x, y are world x, y: ducks fly around x -3..2, y -1.5..1.5 at z 7, the ground lies below y -2.7.
/// </summary>
public static class DuckScene
{
    public static void Build(int round)
    {
        // Without this, objects from an earlier Build stay in Engine.scene, and FindObjectOfType
        // may return them first.
        Engine.Reset();
        // Rays start at the camera's z of -10 and go along +z, so they reach ducks at z 7 before
        // the background at z 20.
        var camera = Make("Main Camera", null, new Vector3(0, 0, -10));
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<ControllingCameraAspectScript>();

        // Behind the ducks, so that a missed shot still hits something.
        var background = Box("Background", new Vector3(0, 0, 20), new Vector3(100, 100, 1));
        // Program reads this Renderer's material texture to report the webcam.
        background.AddComponent<Renderer>();
        background.AddComponent<CameraController>();

        var sound = Make("SoundManager", null, Vector3.zero);
        foreach (var clip in new[] { "shoot", "damage", "grab", "fly-away", "music 1", "music 2", "bark", "click" })
        {
            // A clip lasts samples divided by frequency: 60 seconds for the two music clips and 1
            // second for the rest.
            sound.AddComponent<AudioSource>().clip = AudioClip.Create(clip, clip.StartsWith("music") ? 44100 * 60 : 44100, 1, 44100, false);
        }
        sound.AddComponent<SoundManager>();

        var game = Make("GameManager", null, Vector3.zero).AddComponent<GameManager>();
        game.Round = round;
        var spawns = Make("Spawn points", game.gameObject, Vector3.zero);
        for (int i = 0; i < 5; i++)
        {
            // For i from 0 to 4 this gives world x -4, -2, 0, 2 and 4, at y -2 and z 7.
            Make("Spawn " + i, spawns, new Vector3(-4 + 2 * i, -2, 7));
        }
        // Only sized here: the entries stay zero vectors and nulls.
        game.points = new Vector3[5];
        game.AllBirds = new GameObject[3];
        game.Start_UI = Make("Start_UI", null, Vector3.zero);
        game.Playing_UI = Make("Playing_UI", null, Vector3.zero, false);
        game.GameOver_UI = Make("GameOver_UI", null, Vector3.zero, false);

        var ui = Make("UIManager", null, Vector3.zero).AddComponent<UIManager>();
        ui.Bullets = new SpriteRenderer[3];
        for (int i = 0; i < ui.Bullets.Length; i++)
        {
            ui.Bullets[i] = Make("Bullet " + i, game.Playing_UI, Vector3.zero).AddComponent<SpriteRenderer>();
        }
        ui.Ducks = new SpriteRenderer[10];
        for (int i = 0; i < ui.Ducks.Length; i++)
        {
            ui.Ducks[i] = Make("Duck icon " + i, game.Playing_UI, Vector3.zero).AddComponent<SpriteRenderer>();
        }
        ui.Dog = Make("Dog", null, new Vector3(0, -2.5f, 6), false);
        ui.DogLaugh = Make("Dog laughing", null, new Vector3(0, -2, 6), false);
        // The laughing dog starts inactive, so Hid gets no Start until SetActive(true); that call
        // sends OnEnable at once, and Start follows on the next frame.
        ui.DogLaugh.AddComponent<Hid>();

        var crossHair = Make("CrossHair", null, Vector3.zero);
        crossHair.AddComponent<CrossHair>();
        Make("Mark", crossHair, Vector3.zero);

        // The grass is a trigger above the solid ground.
        var ground = Box("Ground", new Vector3(0, -4, 7), new Vector3(100, 2, 20));
        ground.AddComponent<DogPos>();
        var grass = ground.AddComponent<Collider>();
        // The trigger spans y -5.3 to -2.7 and the solid box y -5 to -3. A unit-sized bird
        // therefore enters the grass once its centre drops below -2.2, and it hits the ground
        // below -2.5.
        grass.size = new Vector3(100, 2.6f, 20);
        grass.isTrigger = true;

        for (int b = 0; b < 3; b++)
        {
            var bird = Box("Bird_" + b, Vector3.zero, new Vector3(1, 1, 1));
            bird.tag = "Duck";
            bird.AddComponent<Bird>();
            // Physics.Simulate skips kinematic bodies, so the birds do not fall.
            bird.AddComponent<Rigidbody>().isKinematic = true;
            foreach (var pose in new[] { "fly", "up", "shot", "down" })
            {
                Make(pose, bird, Vector3.zero, false);
            }
            // This takes the bird and its poses out of the scene, so they get no messages and no
            // raycast hits until a copy is instantiated.
            Resources.Register("Bird_" + b, bird);
        }
    }

    static GameObject Make(string name, GameObject parent, Vector3 position, bool active = true)
    {
        var made = new GameObject(name);
        // The parent is set first so that the position setter turns the given world position into
        // a local one.
        made.transform.parent = parent == null ? null : parent.transform;
        made.transform.position = position;
        made.SetActive(active);
        return made;
    }

    static GameObject Box(string name, Vector3 position, Vector3 size)
    {
        var box = Make(name, null, position);
        box.AddComponent<Collider>().size = size;
        return box;
    }
}
