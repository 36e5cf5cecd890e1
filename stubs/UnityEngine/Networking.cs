// Stand-in for the Unity engine's downloads and asset bundles: WWW (a real HTTP GET, and a cache of
// bundles under the persistent path keyed by url and version), AssetBundle (read from the level-data
// text format below) and the type names UnityWebRequest and AssetBundleCreateRequest.
//
// Level-data format (also a bundle's): "legend C Tag [Tag...]" gives the marker tags of grid character
// C; "board Name [RootTag]" starts a board whose grid follows, one line a row, up to a blank line.
// LoadAsset(Name) gives a prefab: root named Name, a child per marker tag at its cell (x right, y up,
// centred on the root); "#" lines are comments.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        byte[] data;

        public string error { get; private set; }
        public string text { get { return data == null ? "" : Encoding.UTF8.GetString(data); } }
        public AssetBundle assetBundle { get { return error == null ? AssetBundle.Parse(text) : null; } }

        /// <summary>The request finishes before the constructor returns; the yield then waits one frame.</summary>
        public WWW(string url)
        {
            try
            {
                using (HttpResponseMessage response = client.GetAsync(url).GetAwaiter().GetResult())
                {
                    if (response.IsSuccessStatusCode) data = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    else error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException || e is InvalidOperationException || e is UriFormatException)
            {
                error = e.Message;
            }
        }

        WWW(byte[] cached) { data = cached; }

        public override bool keepWaiting { get { return false; } }

        public void Dispose() { }

        /// <summary>Reads the cached copy of this url and version, or downloads and caches it.</summary>
        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            string folder = Path.Combine(Application.persistentDataPath, "BundleCache");
            string file = Path.Combine(folder, Convert.ToHexString(Encoding.UTF8.GetBytes(url)) + "_" + version);
            if (File.Exists(file)) return new WWW(File.ReadAllBytes(file));
            var www = new WWW(url);
            if (www.error == null)
            {
                Directory.CreateDirectory(folder);
                File.WriteAllBytes(file, www.data);
            }
            return www;
        }

        /// <summary>Form encoding, as the engine's: a space becomes "+".</summary>
        public static string EscapeURL(string s) { return System.Web.HttpUtility.UrlEncode(s, Encoding.UTF8); }
    }

    public class AssetBundle : Object
    {
        readonly Dictionary<string, (string tag, List<string> rows)> boards = new Dictionary<string, (string, List<string>)>();
        readonly Dictionary<char, string[]> legend = new Dictionary<char, string[]>();
        readonly Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();

        public static AssetBundle LoadFromFile(string path) { return File.Exists(path) ? Parse(File.ReadAllText(path)) : null; }

        internal static AssetBundle Parse(string source)
        {
            var bundle = new AssetBundle();
            List<string> rows = null;
            foreach (string line in source.Replace("\r", "").Split('\n'))
            {
                string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (rows != null && line.Trim().Length > 0) { rows.Add(line); continue; }
                rows = null;
                if (words.Length >= 3 && words[0] == "legend" && words[1].Length == 1) bundle.legend[words[1][0]] = words.Skip(2).ToArray();
                else if (words.Length >= 2 && words[0] == "board")
                {
                    rows = new List<string>();
                    bundle.boards[words[1]] = (words.Length > 2 ? words[2] : "Untagged", rows);
                }
                else if (words.Length > 0 && !line.StartsWith("#")) return null;
            }
            return bundle;
        }

        public string[] GetAllAssetNames() { return boards.Keys.ToArray(); }

        public Object LoadAsset(string name)
        {
            if (loaded.TryGetValue(name, out GameObject done)) return done;
            if (!boards.TryGetValue(name, out var board)) return null;
            var root = new GameObject(name) { tag = board.tag };
            int width = board.rows.Max(r => r.Length), height = board.rows.Count;
            for (int row = 0; row < height; row++)
                for (int col = 0; col < board.rows[row].Length; col++)
                    if (legend.TryGetValue(board.rows[row][col], out string[] tags))
                        foreach (string tag in tags)
                        {
                            var marker = new GameObject(tag) { tag = tag };
                            marker.transform.SetParent(root.transform);
                            marker.transform.localPosition = new Vector3(col - width / 2, height / 2 - row, 0);
                        }
            Host.MakePrefab(root);
            return loaded[name] = root;
        }

        public void Unload(bool unloadAllLoadedObjects) { destroyed = true; }
    }

    public class AssetBundleCreateRequest : AsyncOperation { }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest { }
}
