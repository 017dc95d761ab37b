// Stand-in for Unity's built-in components and assets: plain holders of what the scripts set and read,
// plus the orthographic camera and box colliders that the taps and RaycastAll need.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;

        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        /// <summary>
        /// Unlike Unity's, these bounds ignore rotation and there is no center offset: size (1, 1,
        /// 1) on an object scaled (2, -3, 1) gives a 2 by 3 by 1 box around its position.
        /// </summary>
        public override Bounds bounds
        {
            get
            {
                Vector3 scale = transform.localScale;
                return new Bounds(transform.position, new Vector3(size.x * Math.Abs(scale.x), size.y * Math.Abs(scale.y), size.z * Math.Abs(scale.z)));
            }
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            // Returns whatever Camera FindObjectOfType finds, without Unity's check for the
            // MainCamera tag.
            get { return (Camera)Object.FindObjectOfType(typeof(Camera)); }
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            float halfHeight = orthographicSize;
            float halfWidth = orthographicSize * Screen.width / Screen.height;
            Vector3 origin = transform.position
                + transform.right * ((position.x / Screen.width - 0.5f) * 2f * halfWidth)
                + transform.up * ((position.y / Screen.height - 0.5f) * 2f * halfHeight);
            return new Ray(origin, transform.forward);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 offset = position - transform.position;
            float halfHeight = orthographicSize;
            float halfWidth = orthographicSize * Screen.width / Screen.height;
            return new Vector3(
                (Vector3.Dot(offset, transform.right) / halfWidth / 2f + 0.5f) * Screen.width,
                (Vector3.Dot(offset, transform.up) / halfHeight / 2f + 0.5f) * Screen.height,
                Vector3.Dot(offset, transform.forward));
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    [Serializable]
    public class Material
    {
        public Texture mainTexture;
    }

    public class Sprite : Object
    {
    }

    public class TextMesh : Component
    {
        public string text = string.Empty;
        public Color color = Color.white;
    }

    public class TextAsset : Object
    {
        private readonly string _text;

        public TextAsset(string text)
        {
            _text = text;
        }

        public string text
        {
            get { return _text; }
        }
    }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public enum TextureFormat
    {
        ARGB32
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear) : this(width, height)
        {
        }

        public void Apply()
        {
        }
    }

    public class GUIStyle
    {
    }

    public class AudioClip : Object
    {
        private readonly float _length;

        public AudioClip(string name, float length)
        {
            this.name = name;
            _length = length;
        }

        public float length
        {
            get { return _length; }
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f;
        public float volume = 1f;
        public bool isPlaying;

        /// <summary>
        /// Plays nothing: the clip name goes to Engine.Sounds, and isPlaying stays true until Stop,
        /// whereas Unity clears it when the clip ends.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
            if (clip != null)
                Engine.Sounds.Add(clip.name);
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            if (clip != null)
                Engine.Sounds.Add(clip.name);
        }
    }

    public class AnimationState
    {
        public string name;
        public float length;
    }

    public class Animation : Behaviour
    {
        public string playing = string.Empty;

        public AnimationState this[string name]
        {
            // Unity gives null for a clip it lacks; here any name yields a fresh state with its
            // length from Engine.ClipLengths, else 1 second.
            get
            {
                float length;
                return new AnimationState { name = name, length = Engine.ClipLengths.TryGetValue(name, out length) ? length : 1f };
            }
        }

        public void Play(string name)
        {
            playing = name;
        }

        public void Rewind(string name)
        {
        }

        public void CrossFade(string name, float fadeLength)
        {
            playing = name;
        }
    }

    public class Animator : Behaviour
    {
        public List<string> triggers = new List<string>();
        public Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }
    }
}
