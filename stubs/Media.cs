// Stand-in for the Unity engine's media components (UnityEngine): no renderer or sound device runs
// here, so materials, texts, textures, animators and audio sources only hold their values; a renderer copies its material on first read.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] materials = new Material[1];
        private Material ownMaterial;

        // As in the engine, the first read after an assignment gives this renderer its own copy,
        // so a change to it stays on this object.
        public Material material
        {
            get
            {
                if (materials[0] != null && materials[0] != ownMaterial)
                {
                    ownMaterial = new Material { color = materials[0].color };
                    materials[0] = ownMaterial;
                }
                return materials[0];
            }
            set
            {
                materials[0] = value;
                ownMaterial = null;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TextMesh : Component
    {
        public string text;
        public Color color;
    }

    public class Texture2D : Object
    {
        public int width;
        public int height;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        // Nothing is rendered here, so the screen read is blank.
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void Apply()
        {
        }
    }

    public class Animator : Behaviour
    {
        private Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) => parameters[name] = value;

        public void SetFloat(string name, float value) => parameters[name] = value;

        public bool GetBool(string name) => parameters.TryGetValue(name, out object value) && (bool)value;

        public float GetFloat(string name) => parameters.TryGetValue(name, out object value) ? (float)value : 0;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float time;
        public float volume = 1;
        public float pitch = 1;
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }
    }
}
