// Stands in for Unity's value types, assets and services (Debug, Application, PlayerPrefs, JsonUtility,
// Resources, Graphics): a plain stand-in, with no rendering and PlayerPrefs kept in one file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 one => new Vector2(1, 1);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 one => new Vector3(1, 1, 1);

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public static class Mathf
    {
        public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);
        public static float Min(float a, float b) => Math.Min(a, b);
        public static float Max(float a, float b) => Math.Max(a, b);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        /// <summary>
        /// A fixed value here; Unity returns the version set in the project's player settings.
        /// </summary>
        public static string version => "1.0";

        // The host ends when the app quits.
        public static event Action quitting;

        /// <summary>
        /// Only raises quitting; in a built player Unity also shuts the application down.
        /// </summary>
        public static void Quit() => quitting?.Invoke();

        public static void OpenURL(string url) => Console.WriteLine("Open URL (no browser here): " + url);
    }

    public static class SystemInfo
    {
        /// <summary>
        /// The machine name takes the place of Unity's per-device identifier.
        /// </summary>
        public static string deviceUniqueIdentifier => Environment.MachineName;
    }

    public static class PlayerPrefs
    {
        static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
        static readonly Dictionary<string, string> values = File.Exists(file)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))
            : new Dictionary<string, string>();

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static string GetString(string key) => values.TryGetValue(key, out string value) ? value : "";
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteKey(string key) => values.Remove(key);
        public static void DeleteAll() => values.Clear();
        /// <summary>
        /// Only Save writes the file; Unity also writes PlayerPrefs when the application quits.
        /// </summary>
        public static void Save() => File.WriteAllText(file, JsonSerializer.Serialize(values));
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) =>
            JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }

    public static class Resources
    {
        // A T when a file of that name, with any extension, is under Resources/ beside the program.
        public static T Load<T>(string path) where T : Object, new()
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null)
                return null;

            T asset = new T { name = Path.GetFileName(path) };
            if (asset is AudioClip clip)
            {
                byte[] wav = File.ReadAllBytes(file);
                clip.length = (float)BitConverter.ToInt32(wav, 40) / BitConverter.ToInt32(wav, 28);
            }
            return asset;
        }
    }

    public class Sprite : Object
    {
    }

    public class Texture : Object
    {
        internal byte[] data;

        public byte[] GetRawTextureData() => data;
    }

    public class Texture2D : Texture
    {
        public void LoadRawTextureData(byte[] bytes) => data = bytes;
    }

    public enum RenderTextureFormat { ARGB32 }
    public enum FilterMode { Bilinear }
    public enum TextureWrapMode { Clamp }

    public class RenderTexture : Texture
    {
        public FilterMode filterMode;
        public TextureWrapMode wrapMode;

        /// <summary>
        /// Size, depth and format are ignored; Unity allocates a texture of that size and format.
        /// </summary>
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
        }

        // Nothing to allocate or free: there is no graphics device here.
        public void Create()
        {
        }

        public void Release()
        {
        }
    }

    public static class Graphics
    {
        /// <summary>
        /// Copies the source's raw bytes as they are, with none of the scaling or format conversion
        /// of Unity's GPU copy.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest) => dest.data = (byte[])source.data.Clone();
    }

    public class CanvasGroup : Component
    {
        public bool interactable = true;
    }

    public class CanvasRenderer : Component
    {
    }

    public class WWWForm
    {
        internal readonly Dictionary<string, string> fields = new Dictionary<string, string>();

        public void AddField(string fieldName, string value) => fields[fieldName] = value;
    }

    public class SerializeField : Attribute
    {
    }

    public class HideInInspector : Attribute
    {
    }

    public class SpaceAttribute : Attribute
    {
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }
}

namespace UnityEngine.Serialization
{
    public class FormerlySerializedAsAttribute : Attribute
    {
    }
}
