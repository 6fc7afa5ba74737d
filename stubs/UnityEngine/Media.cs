// Plain stand-in for the Unity engine: silent sound, renderers, materials and a webcam texture with no device behind it.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    // Play prints the clip's name; the source is playing until the clip's length has passed.
    public class AudioSource : Component
    {
        public AudioClip clip;
        double end = -1;

        public bool isPlaying => Engine.now < end;

        public void Play()
        {
            end = Engine.now + clip.length;
            Console.WriteLine("sound: " + clip.name);
        }
    }

    public class Texture : Object
    {
    }

    public class WebCamTexture : Texture
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        Material own;
        public Material material => own ??= new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }
}
