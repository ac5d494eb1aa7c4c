// Stand-in for the Unity engine's assets (Resources, JsonUtility, sprites, textures, audio), which
// can't be had here. Resources reads the Resources folder beside the binaries: .json for a
// ScriptableObject, .png for a Sprite, .wav for an AudioClip; the host adds the prefabs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>
        /// Keeps an asset, such as a prefab that the host built, under a path; a prefab sleeps.
        /// </summary>
        public static void Add(string path, Object asset)
        {
            asset.name = Path.GetFileName(path);
            assets[path] = asset;
            if (asset is GameObject g)
            {
                g.asset = true;
                Engine.roots.Remove(g);
            }
        }

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        // One path always gives the same object.
        static Object Load(string path, Type type)
        {
            if (!assets.TryGetValue(path, out Object asset))
            {
                string file = Path.Combine(Root, path);
                if (File.Exists(file + ".json") && typeof(ScriptableObject).IsAssignableFrom(type))
                {
                    asset = ScriptableObject.CreateInstance(type);
                    JsonUtility.FromJsonOverwrite(File.ReadAllText(file + ".json"), asset);
                }
                else if (File.Exists(file + ".png"))
                {
                    byte[] png = File.ReadAllBytes(file + ".png");
                    // The sprite's texture takes only its size from the file and its pixels stay
                    // blank, whereas Unity loads the whole image.
                    asset = new Sprite { texture = new Texture2D(Number(png, 16, 4), Number(png, 20, 4)) };
                }
                else if (File.Exists(file + ".wav"))
                {
                    byte[] wav = File.ReadAllBytes(file + ".wav");
                    int bytesPerSecond = Number(wav, 28, 4, true);
                    // The clip keeps only its length in seconds and no sample data, unlike a clip
                    // that Unity loads.
                    asset = new AudioClip { length = (float)Number(wav, 40, 4, true) / bytesPerSecond };
                }
                if (asset == null) return null;
                Add(path, asset);
            }
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Path.Combine(Root, path);
            IEnumerable<string> files = Directory.Exists(folder)
                ? Directory.GetFiles(folder, "*", SearchOption.AllDirectories).Select(f => Path.ChangeExtension(Path.GetRelativePath(Root, f), null).Replace('\\', '/'))
                : new string[0];
            return files.Concat(assets.Keys.Where(k => k.StartsWith(path + "/"))).Distinct().OrderBy(p => p, StringComparer.Ordinal)
                .Select(p => Load<T>(p)).Where(a => a != null).ToArray();
        }

        internal static string PathOf(Object asset) => assets.FirstOrDefault(a => ReferenceEquals(a.Value, asset)).Key;

        internal static void Clear()
        {
            foreach (GameObject g in assets.Values.OfType<GameObject>()) Engine.Mark(g);
            assets.Clear();
        }

        static int Number(byte[] data, int at, int length, bool littleEndian = false)
        {
            int v = 0;
            for (int i = 0; i < length; i++) v |= data[at + i] << 8 * (littleEndian ? i : length - 1 - i);
            return v;
        }
    }

    /// <summary>
    /// Public fields of serializable types; a field that holds an asset holds that asset's path.
    /// </summary>
    public static class JsonUtility
    {
        public static string ToJson(object obj) => Write(obj).ToJsonString();

        public static T FromJson<T>(string json)
        {
            // A ScriptableObject type is created and filled here, whereas Unity's FromJson throws
            // for types derived from UnityEngine.Object.
            object obj = typeof(ScriptableObject).IsAssignableFrom(typeof(T)) ? ScriptableObject.CreateInstance(typeof(T)) : Activator.CreateInstance(typeof(T), true);
            FromJsonOverwrite(json, obj);
            return (T)obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite) => Fill(JsonNode.Parse(json).AsObject(), objectToOverwrite);

        /// <summary>
        /// The fields that Unity serializes, and that Instantiate copies too.
        /// </summary>
        internal static IEnumerable<FieldInfo> SerializedFields(Type type) =>
            type.GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => !f.IsNotSerialized && !f.IsInitOnly);

        static void Fill(JsonObject json, object obj)
        {
            foreach (FieldInfo f in SerializedFields(obj.GetType()))
            {
                if (json.TryGetPropertyValue(f.Name, out JsonNode node)) f.SetValue(obj, Read(node, f.FieldType));
            }
        }

        static object Read(JsonNode node, Type type)
        {
            if (node == null) return null;
            if (typeof(Object).IsAssignableFrom(type))
            {
                MethodInfo load = typeof(Resources).GetMethod(nameof(Resources.Load)).MakeGenericMethod(type);
                return load.Invoke(null, new object[] { node.GetValue<string>() });
            }
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                foreach (JsonNode item in node.AsArray()) list.Add(Read(item, element));
                if (!type.IsArray) return list;
                Array array = Array.CreateInstance(element, list.Count);
                list.CopyTo(array, 0);
                return array;
            }
            if (type.IsPrimitive || type.IsEnum || type == typeof(string)) return node.Deserialize(type);
            object obj = Activator.CreateInstance(type, true);
            Fill(node.AsObject(), obj);
            return obj;
        }

        static JsonNode Write(object value)
        {
            switch (value)
            {
                case null: return null;
                // Unity writes such a reference as an instance ID, not as a path.
                case Object asset: return JsonValue.Create(Resources.PathOf(asset));
                case Enum e: return JsonValue.Create(Convert.ToInt32(e));
                case string _: case bool _: case int _: case float _: case double _: case long _:
                    return JsonSerializer.SerializeToNode(value);
                case IList list:
                    JsonArray array = new JsonArray();
                    foreach (object item in list) array.Add(Write(item));
                    return array;
            }
            JsonObject json = new JsonObject();
            foreach (FieldInfo f in SerializedFields(value.GetType())) json[f.Name] = Write(f.GetValue(value));
            return json;
        }
    }

    public class Texture : Object
    {
        public int width, height;
        public FilterMode filterMode;
    }

    public enum TextureFormat { ARGB32 }

    public enum FilterMode { Point, Bilinear }

    /// <summary>
    /// Keeps its pixels, bottom row first.
    /// </summary>
    public class Texture2D : Texture
    {
        Color[] pixels;

        public Texture2D(int width, int height, TextureFormat textureFormat = TextureFormat.ARGB32, bool mipChain = false)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public void SetPixels(Color[] colors) => colors.CopyTo(pixels, 0);
        public void SetPixel(int x, int y, Color color) => pixels[y * width + x] = color;
        public Color GetPixel(int x, int y) => pixels[y * width + x];
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
    }

    public class AudioClip : Object
    {
        public float length;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    /// <summary>
    /// Nothing is heard here; the source keeps what it was told to play.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f, time;
        public bool isPlaying;

        /// <summary>
        /// isPlaying stays true once set, and PlayOneShot changes nothing, whereas Unity clears
        /// isPlaying when a clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }

        /// <summary>
        /// A parameter that was never set gives false here, whereas Unity reads the current value
        /// of any exposed parameter.
        /// </summary>
        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }
}
