// Stand-in for Unity's Resources, TextAsset, Texture, AudioSource and AudioClip. Assets are
// files under Resources beside the program; prefabs are the objects that the host hands in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();

        /// <summary>
        /// The stand-in's own: takes a prefab out of the scene under its path.
        /// </summary>
        public static void Add(string path, GameObject prefab)
        {
            Host.Roots.Remove(prefab);
            Prefabs[path] = prefab;
        }

        /// <summary>
        /// The file at the path, with any extension, or the prefab; null when there is none.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(GameObject))
            {
                return Prefabs.ContainsKey(path) ? (T)(Object)Prefabs[path] : null;
            }
            var directory = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            var files = Directory.Exists(directory) ? Directory.GetFiles(directory, Path.GetFileName(path) + ".*") : new string[0];
            if (files.Length == 0)
            {
                return null;
            }
            Object asset = typeof(T) == typeof(TextAsset) ? new TextAsset(File.ReadAllBytes(files[0])) : new Texture();
            asset.name = Path.GetFileName(path);
            return (T)asset;
        }
    }

    public class TextAsset : Object
    {
        private readonly byte[] _bytes;

        public TextAsset(byte[] bytes)
        {
            _bytes = bytes;
        }

        public byte[] bytes
        {
            get { return _bytes; }
        }

        public string text
        {
            get { return new UTF8Encoding(false).GetString(_bytes).TrimStart('\uFEFF'); }
        }
    }

    public class Texture : Object
    {
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// The stand-in's own: a blank clip with a name.
        /// </summary>
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    /// <summary>
    /// Prints what it plays. A one-shot effect leaves the source free; Play holds it until Pause.
    /// </summary>
    public class AudioSource : Behaviour
    {
        private bool _playing;

        public bool isPlaying
        {
            get { return _playing; }
        }

        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("sound: " + clip.name);
        }

        public void Play()
        {
            if (!_playing)
            {
                Console.WriteLine("music: play");
            }
            _playing = true;
        }

        public void Pause()
        {
            if (_playing)
            {
                Console.WriteLine("music: pause");
            }
            _playing = false;
        }
    }
}
