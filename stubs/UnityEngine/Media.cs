// Stand-in for the game engine's animation, audio and rendering types (UnityEngine). There is
// no renderer and no sound device: clips have a length and print their name when played,
// textures hold blank pixels, and a texture's PNG is written through StbImageWriteSharp.
using System;
using System.Collections.Generic;
using System.IO;
using StbImageWriteSharp;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the bool parameters that scripts set.
    /// </summary>
    public class Animator : Behaviour
    {
        private Dictionary<string, bool> mBools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            mBools[name] = value;
        }

        public bool GetBool(string name)
        {
            bool value;
            return mBools.TryGetValue(name, out value) && value;
        }

        internal IEnumerable<string> TrueBools
        {
            get { return new List<string>(mBools.Keys).FindAll(GetBool); }
        }

        internal override void OnCopied()
        {
            mBools = new Dictionary<string, bool>(mBools);
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>
        /// A blank clip lasting lengthSamples / frequency seconds.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    /// <summary>
    /// Prints each clip it plays; isPlaying stays true for the clip's length, which does not run
    /// down while the source is disabled or the listener paused.
    /// </summary>
    public class AudioSource : Behaviour
    {
        private float mRemaining;

        public bool isPlaying
        {
            get { return enabled && mRemaining > 0; }
        }

        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("[audio] play " + clip.name);
            mRemaining = Math.Max(mRemaining, clip.length);
        }

        public void Stop()
        {
            mRemaining = 0;
        }

        internal void Advance(float seconds)
        {
            if (enabled && !AudioListener.pause)
            {
                mRemaining -= seconds;
            }
        }
    }

    public class AudioListener : Behaviour
    {
        private static bool sPause;

        public static bool pause
        {
            get { return sPause; }
            set
            {
                if (sPause != value)
                {
                    Console.WriteLine(value ? "[audio] listener paused" : "[audio] listener resumed");
                }
                sPause = value;
            }
        }
    }

    public class Texture : Object
    {
    }

    public enum TextureFormat
    {
        RGB24
    }

    /// <summary>
    /// Blank RGB pixels.
    /// </summary>
    public class Texture2D : Texture
    {
        private readonly int mWidth;
        private readonly int mHeight;
        private readonly byte[] mPixels;

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            mWidth = width;
            mHeight = height;
            mPixels = new byte[width * height * 3];
        }

        /// <summary>
        /// Nothing is rendered: the screen is blank, as these pixels already are.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void Apply()
        {
        }

        public byte[] EncodeToPNG()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                new ImageWriter().WritePng(mPixels, mWidth, mHeight, ColorComponents.RedGreenBlue, stream);
                return stream.ToArray();
            }
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
        }

        public static RenderTexture active { get; set; }
    }

    /// <summary>
    /// Draws nothing: there is no renderer.
    /// </summary>
    public class Camera : Behaviour
    {
        public RenderTexture targetTexture;

        public void Render()
        {
        }
    }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    /// <summary>
    /// materials gives this renderer's own copies of its shared materials, made on first use.
    /// </summary>
    public class MeshRenderer : Component
    {
        public Material[] sharedMaterials = new Material[0];
        private Material[] mMaterials;

        public Material[] materials
        {
            get
            {
                if (mMaterials == null)
                {
                    mMaterials = Array.ConvertAll(sharedMaterials, m => new Material { name = m.name, mainTexture = m.mainTexture });
                }
                return mMaterials;
            }
        }

        internal override void OnCopied()
        {
            mMaterials = null;
        }
    }

    public class Canvas : Behaviour
    {
    }

    public class Font : Object
    {
    }

    public class Sprite : Object
    {
    }
}
