// Headless stand-in for the Unity engine: UnityWebRequest over HttpClient (real HTTP), JsonUtility by public
// fields, and PlayerPrefs kept in a JSON file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UploadHandler : IDisposable
    {
        internal byte[] data;

        public void Dispose() { }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }

    public class DownloadHandler : IDisposable
    {
        internal byte[] data;

        public string text => data == null ? null : Encoding.UTF8.GetString(data);

        public void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public sealed class UnityWebRequestAsyncOperation : AsyncOperation { }

    public sealed class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };

        readonly string url, method;
        readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();
        long code;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }

        /// <summary>Seconds; 0 means no limit.</summary>
        public int timeout { get; set; }

        /// <summary>The HTTP status, or 0 when no answer came (no network, timeout, bad address).</summary>
        public long responseCode => code;

        public void SetRequestHeader(string name, string value) => headers.Add(new KeyValuePair<string, string>(name, value));

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation();
            Task.Run(async () =>
            {
                try
                {
                    using var msg = new HttpRequestMessage(new HttpMethod(method), url);
                    if (uploadHandler?.data != null) msg.Content = new ByteArrayContent(uploadHandler.data);
                    foreach (var h in headers)
                    {
                        if (!msg.Headers.TryAddWithoutValidation(h.Key, h.Value))
                        {
                            msg.Content ??= new ByteArrayContent(Array.Empty<byte>());
                            msg.Content.Headers.Remove(h.Key);
                            msg.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                    }
                    using var cts = new System.Threading.CancellationTokenSource();
                    if (timeout > 0) cts.CancelAfter(TimeSpan.FromSeconds(timeout));
                    using HttpResponseMessage resp = await client.SendAsync(msg, cts.Token);
                    byte[] body = await resp.Content.ReadAsByteArrayAsync(cts.Token);
                    if (downloadHandler != null) downloadHandler.data = body;
                    code = (long)resp.StatusCode;
                }
                catch (Exception)
                {
                    code = 0;
                }
                finally
                {
                    // The operation is marked done on a thread-pool thread as soon as the HTTP
                    // exchange ends, unlike Unity, which completes a UnityWebRequestAsyncOperation
                    // on the main thread during its update. The response code and downloaded bytes
                    // are also written from that background thread.
                    op.done = true;
                }
            });
            return op;
        }

        /// <summary>
        /// Dispose does nothing in this stub, while Unity's UnityWebRequest.Dispose releases the
        /// native request and, by default, its upload and download handlers.
        /// </summary>
        public void Dispose() { }
    }
}

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) yield return f;
        }

        public static string ToJson(object obj)
        {
            if (obj == null) return "";
            var o = new JsonObject();
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                object v = f.GetValue(obj);
                if (v == null && f.FieldType == typeof(string)) v = "";
                o[f.Name] = JsonSerializer.SerializeToNode(v, f.FieldType, Options);
            }
            return o.ToJsonString();
        }

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrWhiteSpace(json)) return default;
            JsonNode node;
            try
            {
                node = JsonNode.Parse(json);
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
            if (!(node is JsonObject o)) throw new ArgumentException("JSON must be an object");
            var result = (T)Activator.CreateInstance(typeof(T), true);
            object boxed = result;
            foreach (FieldInfo f in Fields(typeof(T)))
            {
                if (!o.TryGetPropertyValue(f.Name, out JsonNode v) || v == null) continue;
                f.SetValue(boxed, v.Deserialize(f.FieldType, Options));
            }
            return (T)boxed;
        }
    }

    public static class PlayerPrefs
    {
        static string path;
        static JsonObject ints, floats, strings;

        internal static string Path
        {
            get => path ??= DefaultPath();
            set
            {
                path = value;
                ints = null;
            }
        }

        static string DefaultPath()
        {
            string env = Environment.GetEnvironmentVariable("CUSTODE_PREFS");
            if (!string.IsNullOrEmpty(env)) return env;
            return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Custode", "playerprefs.json");
        }

        static void Load()
        {
            if (ints != null) return;
            ints = new JsonObject();
            floats = new JsonObject();
            strings = new JsonObject();
            try
            {
                if (!File.Exists(Path)) return;
                if (JsonNode.Parse(File.ReadAllText(Path)) is JsonObject o)
                {
                    if (o["int"] is JsonObject i) ints = (JsonObject)i.DeepClone();
                    if (o["float"] is JsonObject f) floats = (JsonObject)f.DeepClone();
                    if (o["string"] is JsonObject s) strings = (JsonObject)s.DeepClone();
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("[Warning] PlayerPrefs not read from " + Path + ": " + e.Message);
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            Load();
            return ints[key] is JsonNode n ? n.GetValue<int>() : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            Load();
            return floats[key] is JsonNode n ? n.GetValue<float>() : defaultValue;
        }

        public static string GetString(string key, string defaultValue)
        {
            Load();
            return strings[key] is JsonNode n ? n.GetValue<string>() : defaultValue;
        }

        // Every change is written at once: a headless run has no quit event to flush on.
        public static void SetInt(string key, int value) { Load(); ints[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Load(); floats[key] = value; Save(); }
        public static void SetString(string key, string value) { Load(); strings[key] = value ?? ""; Save(); }

        public static void Save()
        {
            Load();
            try
            {
                string dir = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(Path));
                if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
                var o = new JsonObject
                {
                    ["int"] = ints.DeepClone(),
                    ["float"] = floats.DeepClone(),
                    ["string"] = strings.DeepClone(),
                };
                File.WriteAllText(Path, o.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("[Warning] PlayerPrefs not written to " + Path + ": " + e.Message);
            }
        }
    }
}
