using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Downloads asset bundles through the engine's cache and keeps each one by url and version, so
/// callers fetch the bundle after the download coroutine ends.
/// </summary>
public static class AssetBundleManager
{
    private static Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();

    private static string Key(string url, int version)
    {
        return url + "#" + version.ToString();
    }

    public static IEnumerator downloadAssetBundle(string url, int version)
    {
        string key = Key(url, version);
        // A bundle that is still loaded is not fetched again; an unloaded one compares equal to null.
        if (bundles.ContainsKey(key) && bundles[key] != null)
        {
            yield break;
        }
        using (WWW www = WWW.LoadFromCacheOrDownload(url, version))
        {
            yield return www;
            if (www.error != null)
            {
                Debug.Log("Bundle download failed: " + www.error);
                bundles.Remove(key);
                yield break;
            }
            bundles[key] = www.assetBundle;
        }
    }

    public static AssetBundle getAssetBundle(string url, int version)
    {
        AssetBundle bundle;
        bundles.TryGetValue(Key(url, version), out bundle);
        return bundle;
    }
}
