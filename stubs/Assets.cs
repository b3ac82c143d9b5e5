// Stand-in for Unity's assets and services (UnityEngine): PlayerPrefs kept in a file, Resources
// (data files from disk, prefabs from the host, blank placeholders for art and sound), recorded
// audio and GUI labels, the camera's perspective, and data-only lights, skyboxes, particles,
// terrains and textures.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static string path = "PlayerPrefs.txt";
        static Dictionary<string, object> values;

        /// <summary>Where the values are kept between runs; pointing it anew reads them again, as a new start would.</summary>
        public static string file { get => path; set { path = value; values = null; } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(file))
                    foreach (string[] p in File.ReadAllLines(file).Select(l => l.Split('\t', 3)))
                        values[p[0]] = p[1] == "i" ? int.Parse(p[2]) : p[1] == "f" ? float.Parse(p[2], CultureInfo.InvariantCulture) : (object)p[2];
                return values;
            }
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            File.WriteAllLines(file, values.Select(p => p.Key + "\t" + (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
        }

        public static int GetInt(string key) => Values.TryGetValue(key, out object v) && v is int i ? i : 0;
        public static float GetFloat(string key) => Values.TryGetValue(key, out object v) && v is float f ? f : 0;
        public static string GetString(string key) => Values.TryGetValue(key, out object v) && v is string s ? s : "";
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class AudioClip : Object { }

    public class Material : Object { }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>For the host: an empty prefab at this path, outside the world, to be filled like a scene object.</summary>
        public static GameObject Prefab(string path)
        {
            GameObject prefab = new GameObject(Path.GetFileName(path)) { asset = true };
            Engine.roots.Remove(prefab);
            assets[path] = prefab;
            return prefab;
        }

        public static Object Load(string path) => Load(path, typeof(GameObject));
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        /// <summary>Prefabs from the host, data files from Resources/ beside the program, anything else a blank placeholder.</summary>
        public static Object Load(string path, Type type)
        {
            if (assets.TryGetValue(path, out Object found) && type.IsInstanceOfType(found)) return found;
            string name = Path.GetFileName(path), dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, name + ".*").FirstOrDefault() : null;
            if (file != null && type == typeof(TextAsset)) return new TextAsset { name = name, text = File.ReadAllText(file) };
            if (type == typeof(AudioClip)) return assets[path] = new AudioClip { name = name };
            return Prefab(path);
        }
    }

    public class AudioSource : Behaviour
    {
        /// <summary>What was played, with its volume, for the host to print.</summary>
        public static readonly List<string> played = new List<string>();
        public AudioClip clip;
        public float volume = 1;
        public bool loop;

        /// <summary>A disabled source stays silent, as in Unity.</summary>
        public void Play() { if (isActiveAndEnabled && clip != null) played.Add($"music {clip.name} at volume {volume}{(loop ? ", looping" : "")}"); }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { played.Add($"effect {clip.name} at volume {volume}"); }
    }

    public class Camera : Behaviour
    {
        public const int screenWidth = 1280, screenHeight = 720;
        const float tanHalfFov = 0.57735026f;

        public static Camera main => Engine.Live().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        /// <summary>Through a perspective of 60 degrees upright over a screen of 1280 by 720.</summary>
        public Ray ScreenPointToRay(Vector3 p)
        {
            float aspect = (float)screenWidth / screenHeight;
            Vector3 local = new Vector3((2 * p.x / screenWidth - 1) * tanHalfFov * aspect, (2 * p.y / screenHeight - 1) * tanHalfFov, 1);
            return new Ray(transform.position, transform.rotation * local);
        }

        /// <summary>For the host: where a world point shows on the screen; z is its depth, below 0 behind the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (world - transform.position);
            float aspect = (float)screenWidth / screenHeight;
            return new Vector3((v.x / (v.z * tanHalfFov * aspect) + 1) * screenWidth / 2, (v.y / (v.z * tanHalfFov) + 1) * screenHeight / 2, v.z);
        }
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
        public Color color = new Color(1, 1, 1);
    }

    public class Skybox : Behaviour
    {
        public Material material;
    }

    public class ParticleSystem : Component
    {
        public float startSize = 1;
    }

    public class ParticleSystemRenderer : Component
    {
        public float lengthScale = 2, velocityScale;
    }

    public class Terrain : Behaviour
    {
        public TerrainData terrainData;
    }

    public class TerrainData : Object
    {
        public int heightmapResolution = 33;
        public Vector3 size = new Vector3(1000, 600, 1000);
        float[,] heights;

        public Vector3 heightmapScale => new Vector3(size.x / (heightmapResolution - 1), size.y, size.z / (heightmapResolution - 1));

        /// <summary>Normalised heights, indexed [row (z), column (x)].</summary>
        public float[,] GetHeights(int xBase, int yBase, int width, int height)
        {
            float[,] result = new float[height, width];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                    result[y, x] = heights == null ? 0 : heights[yBase + y, xBase + x];
            return result;
        }

        public void SetHeights(int xBase, int yBase, float[,] values)
        {
            heights ??= new float[heightmapResolution, heightmapResolution];
            for (int y = 0; y < values.GetLength(0); y++)
                for (int x = 0; x < values.GetLength(1); x++)
                    heights[yBase + y, xBase + x] = values[y, x];
        }
    }

    public enum TextureFormat { RGBA32 }
    public enum FilterMode { Bilinear }

    /// <summary>Pixels kept and readable; nothing is drawn.</summary>
    public class Texture2D : Object
    {
        public FilterMode filterMode;
        Color[] pixels;

        public Texture2D(int width, int height, TextureFormat format, bool mipChain, bool linear) { pixels = new Color[width * height]; }

        public void SetPixels(Color[] colors) { pixels = (Color[])colors.Clone(); }
        public Color[] GetPixels() => (Color[])pixels.Clone();
        public void Apply() { }
    }

    public static class GUILayout
    {
        /// <summary>The labels of the last frame's OnGUI, for the host to print.</summary>
        public static readonly List<string> labels = new List<string>();
        public static void Label(string text) { labels.Add(text); }
    }
}
