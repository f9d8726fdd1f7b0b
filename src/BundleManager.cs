/*
 * Downloads the remote asset bundles listed in BundleList into Unity's cache and loads single
 * bundles into AssetManager. One instance is created on first access on a persistent GameObject.
 * Init builds one BundleData per loose and folder bundle, with a URL formed from the build's
 * remote bundle URL. DownloadBundles_Coroutine fills the cache, tracking progress and retrying
 * failures; LoadAssetBundle later fetches one bundle from cache or network and registers its main
 * asset under the bundle name. The bundles list is the state these coroutines share, so Init must
 * run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;


public class BundleManager : MonoBehaviour
{
    private static BundleManager _instance;
    private List<BundleData> bundles = new List<BundleData>();

    /// <summary>
    /// Lazily creates the manager on a new GameObject that survives scene loads, runs Init once,
    /// and keeps the instance for later calls.
    /// </summary>
    public static BundleManager instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("BundleManager");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<BundleManager>();
                _instance.Init();
            }
            return _instance;
        }
    }

    public void Init()
    {
        // Loose bundles are added first, then folder bundles, so download order follows that.
        for(int i=0; i<BundleList.instance.looseBundles.Length; ++i)
        {
            BundleItem item = BundleList.instance.looseBundles[i];

            BundleData data = new BundleData();
            data.name = item.name;
            // Example: remote bundle URL "base" and bundle "ui" give "base/ui.unity3d". The
            // version is what Caching and WWW use to tell cached copies apart.
            data.url = GeneratedBuildData.build.remoteBundleURL + "/" + item.name + ".unity3d";
            data.version = item.version;
            bundles.Add(data);
        }
        for (int i = 0; i < BundleList.instance.folderBundles.Length; ++i)
        {
            BundleItem item = BundleList.instance.folderBundles[i];

            BundleData data = new BundleData();
            data.name = item.name;
            data.url = GeneratedBuildData.build.remoteBundleURL + "/" + item.name + ".unity3d";
            data.version = item.version;
            bundles.Add(data);
        }
    }
    public void DownloadBundles()
    {
        // No error callback is passed, so failures here are only logged.
        StartCoroutine(DownloadBundles_Coroutine(null));
    }
    public IEnumerator DownloadBundles_Coroutine(Action errorCallback)
    {
        // Waits one frame before doing any work.
        yield return 0;
        int failedCount = 0;
        // Fast path when every bundle is already cached: all are marked done with full progress.
        if (HasDownloadedBundles())
        {
            for(int i=0; i<bundles.Count; ++i)
            {
                bundles[i].isDownloaded = true;
                bundles[i].downloadProgress = 1.0f;
            }
            yield break;
        }

        for(int i=0; i<bundles.Count; ++i)
        {
            // Bundles that are already done or cached are skipped. A cached one is marked done,
            // but its progress is left as is.
            if(bundles[i].isDownloaded)
            {
                continue;
            }
            if(Caching.IsVersionCached(bundles[i].url, bundles[i].version))
            {
                bundles[i].isDownloaded = true;
                continue;
            }
            GeneratedPlugin.DebugLog("downloading: " + bundles[i].url);
            WWW downloader = WWW.LoadFromCacheOrDownload(bundles[i].url, bundles[i].version);
            bool failed = false;
            // Polls each frame until the request finishes or reports an error, copying its 0–1
            // progress.
            while (!downloader.isDone && string.IsNullOrEmpty(downloader.error))
            {
                yield return 0;
                bundles[i].downloadProgress = downloader.progress;
            }
            GeneratedPlugin.DebugLog("done trying to download file: " + bundles[i].url);
            if (!string.IsNullOrEmpty(downloader.error))
            {
                GeneratedPlugin.DebugLogError("error downloading bundle \"" + bundles[i].url + "\". Error: " + downloader.error);
                failed = true;
            }
            else
            {
                GeneratedPlugin.DebugLog("did not error!");
                AssetBundle loader = downloader.assetBundle;
                if (loader != null)
                {
                    // Only the cache entry is needed, so the bundle and anything loaded from it
                    // are unloaded right away.
                    loader.Unload(true);
                    Destroy(loader);
                    bundles[i].isDownloaded = true;
                    GeneratedPlugin.DebugLog("downloaded the bundle! yay");
                }
                else
                {
                    GeneratedPlugin.DebugLogError("error failed to get bundle from download? Attempted to download from url: " + bundles[i].url);
                    failed = true;
                }
                loader = null;
            }
            downloader.Dispose();
            downloader = null;
            //clean it up a little

            GeneratedPlugin.DebugLog("unloading unused assets...");
            // Waits across frames for unused assets to be released, then forces a collection,
            // before the next bundle starts.
            AsyncOperation asyncUnload = Resources.UnloadUnusedAssets();
            while (!asyncUnload.isDone)
            {
                yield return 0;
            }

            GC.Collect();
            GeneratedPlugin.DebugLog("done unloading unused assets...");
            if (failed)
            {
                failedCount++;
                GeneratedPlugin.DebugLog("failed download, failCount: " + failedCount);
                // Decrementing i retries the same bundle on the next pass.
                i--;
                // failedCount is shared across all bundles and never reset on success. For
                // example, one failure on the first bundle and two on the second reach 3 and end
                // the whole download.
                if (failedCount == 3)
                {
                    GeneratedPlugin.DebugLogWarning("Failed to download 3 times, attempting to call error callback!");
                    if (errorCallback != null)
                    {
                        GeneratedPlugin.DebugLog("Calling errorCallback() now");
                        errorCallback();
                    }
                    yield break;
                }
            }
        }
        yield break;
    }

    /// <summary>
    /// Finds the first bundle with a matching name and fetches it once, from cache or network, with
    /// no retry. On success it stores the main asset in AssetManager under the bundle name. Each
    /// failure path calls errorCallback if one was given.
    /// </summary>
    public IEnumerator LoadAssetBundle(string name, Action errorCallback)
    {
        BundleData data = null;
        for (int i = 0; i < bundles.Count; i++)
        {
            if (bundles[i].name == name)
            {
                data = bundles[i];
                break;
            }
        }
        if (data != null)
        {
            GeneratedPlugin.DebugLog("downloading: " + data.url);
            WWW downloader = WWW.LoadFromCacheOrDownload(data.url, data.version);
            while (!downloader.isDone && string.IsNullOrEmpty(downloader.error))
            {
                yield return 0;
                data.downloadProgress = downloader.progress;
            }
            GeneratedPlugin.DebugLog("done trying to download file: " + data.url);
            if (!string.IsNullOrEmpty(downloader.error))
            {
                GeneratedPlugin.DebugLogError("error downloading bundle \"" + data.url + "\". Error: " + downloader.error);
                if (errorCallback != null) errorCallback();
            }
            else
            {
                GeneratedPlugin.DebugLog("did not error!");
                AssetBundle loader = downloader.assetBundle;
                if (loader != null)
                {
                    AssetManager.AddAsset(name, loader.mainAsset);
                    // Unload(false) frees the bundle but keeps the already loaded main asset alive
                    // for AssetManager.
                    loader.Unload(false);
                    GameObject.Destroy(loader);
                    GeneratedPlugin.DebugLog("downloaded the bundle! yay");
                }
                else
                {
                    GeneratedPlugin.DebugLogError("error failed to get bundle from download? Attempted to download from url: " + data.url);
                    if (errorCallback != null) errorCallback();
                }
                loader = null;
            }
        }
        else
        {
            GeneratedPlugin.DebugLogError("asset bundle " + name + " doesn't exist");
            if (errorCallback != null) errorCallback();
        }
    }

    /// <summary>
    /// True only if every bundle's URL and version are cached; an empty list counts as true.
    /// </summary>
    public bool HasDownloadedBundles()
    {
        for(int i=0; i<bundles.Count; ++i)
        {
            if(!Caching.IsVersionCached(bundles[i].url, bundles[i].version))
            {
                return false;
            }
        }
        return true;
    }

    public class BundleData
    {
        public string name = string.Empty;
        public string url = string.Empty;
        public int version;
        public float downloadProgress;
        public bool isDownloaded;
    }
}
