// Stand-in for Unity's other parts that the scripts call: Camera, Screen, Animator (parameters only,
// no clips), AudioSource and AudioClip (timing only, no sound), Canvas, Sprite, Material, renderers,
// Light and Resources. Written from the scripts' calls.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>The Camera on the active object tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                GameObject obj = GameObject.FindGameObjectWithTag("MainCamera");
                return obj == null ? null : obj.GetComponent<Camera>();
            }
        }

        /// <summary>The ray from the camera along its forward (the scripts ask only for the screen's centre).</summary>
        public Ray ScreenPointToRay(Vector3 position) { return new Ray(transform.position, transform.forward); }
    }

    public static class Screen
    {
        public static int width { get { return 1280; } }

        public static int height { get { return 720; } }
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetTrigger(string name) { parameters[name] = true; }

        public void ResetTrigger(string name) { parameters[name] = false; }

        public void SetBool(string name, bool value) { parameters[name] = value; }

        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && v is bool b && b; }

        public void SetInteger(string name, int value) { parameters[name] = value; }

        public int GetInteger(string name) { return parameters.TryGetValue(name, out object v) && v is int i ? i : 0; }
    }

    public class AudioClip : Object
    {
        public float length;

        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    /// <summary>Plays nothing; a clip counts as playing until its length has passed.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        private AudioClip playing;
        private double playingUntil;

        public bool isPlaying { get { return playing != null && Engine.realTime < playingUntil; } }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null) return;
            playing = clip;
            playingUntil = Engine.realTime + clip.length;
        }

        public void Play() { PlayOneShot(clip); }
    }

    public class Canvas : Behaviour { }

    public class Sprite : Object { }

    public class Material : Object
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material(string name) { this.name = name; }

        public void SetColor(string name, Color value) { colors[name] = value; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = new Material[0];

        public Material sharedMaterial
        {
            get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
            set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; }
        }

        public Material[] materials { get { return sharedMaterials; } set { sharedMaterials = value; } }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class Light : Behaviour { }

    public static class Resources
    {
        private static readonly Dictionary<string, Sprite> loaded = new Dictionary<string, Sprite>();

        /// <summary>The placeholder Resources/name.png beside the scripts' assembly; null when missing.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) != typeof(Sprite)) return null;
            if (!loaded.TryGetValue(path, out Sprite sprite))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
                sprite = File.Exists(file) ? new Sprite { name = path } : null;
                loaded[path] = sprite;
            }
            return sprite as T;
        }
    }
}
