// Stand-in for Unity's assets and audio: AudioSource/AudioClip (a clip plays for its length in game
// time), Resources (files under the build's Resources folder, prefabs the host registers), TextAsset,
// Material, Shader, Texture/Texture2D (LoadImage reads a PNG's size) and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
        public float length { get; private set; }

        /// <summary>Reads a PCM WAV file's length.</summary>
        internal static AudioClip FromWav(string name, byte[] wav)
        {
            int byteRate = BitConverter.ToInt32(wav, 28);
            int dataSize = wav.Length - 44;
            return new AudioClip(name, byteRate > 0 ? (float)dataSize / byteRate : 0f);
        }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        /// <summary>
        /// Starts at 1, fully 3D, whereas a new Unity AudioSource starts at 0, fully 2D.
        /// </summary>
        public float spatialBlend = 1f;
        private float startedAt = -1f;

        public bool isPlaying
        {
            get { return startedAt >= 0 && clip != null && (loop || Time.time - startedAt < clip.length); }
        }

        public void Play() { startedAt = Time.time; }

        internal override string Describe()
        {
            return "audio " + (clip == null ? "none" : clip.name) + (isPlaying ? " playing" : " stopped");
        }
    }

    public sealed class TextAsset : Object
    {
        public TextAsset(byte[] bytes) { this.bytes = bytes; }
        public byte[] bytes { get; private set; }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
    }

    public sealed class Shader : Object { }

    public class Material : Object
    {
        public Material(Shader shader) { this.shader = shader; }
        public Shader shader { get; private set; }
        public Texture mainTexture { get; set; }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>Takes the size from a PNG's header; false for anything else.</summary>
        public bool LoadImage(byte[] data)
        {
            // Only PNG data passes, recognised by the letters of its signature, and only the size
            // is read from the IHDR header. Unity's LoadImage also decodes JPG and loads the
            // pixels into the texture.
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }
    }

    public static class Resources
    {
        /// <summary>A registered prefab (or its component of that type), else a file of the Resources folder.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (Host.prefabs.TryGetValue(path, out Object prefab))
            {
                if (systemTypeInstance.IsInstanceOfType(prefab)) return prefab;
                GameObject go = prefab as GameObject ?? (prefab as Component)?.gameObject;
                return go?.GetComponent(systemTypeInstance);
            }
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            foreach (string file in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
            {
                byte[] bytes = File.ReadAllBytes(file);
                string name = Path.GetFileName(path);
                if (systemTypeInstance == typeof(AudioClip) && file.EndsWith(".wav")) return AudioClip.FromWav(name, bytes);
                if (systemTypeInstance == typeof(TextAsset) || systemTypeInstance == typeof(Object)) return new TextAsset(bytes) { name = name };
            }
            return null;
        }

        /// <summary>
        /// Does nothing here; Unity's version unloads assets that nothing references and returns an
        /// AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Preferences live only in memory for the life of the process and are wiped by Host.Reset;
        /// Unity stores them on disk across runs.
        /// </summary>
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }
}
