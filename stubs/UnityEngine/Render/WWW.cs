// Stand-in for UnityEngine.WWW and AssetBundle (Unity engine): there is no network here. A local
// file (a path or a file:// URL) is read at once; any other URL goes to the asset server's
// stand-in (stubs/AssetServer), which answers failed. An
// asset bundle's assets are missing art: blank placeholders named after the asset.
using System;
using System.IO;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly string url;
        readonly byte[] data;
        public string error { get; private set; }

        public WWW(string url)
        {
            this.url = url;
            string path = url.StartsWith("file://") ? url.Substring("file://".Length) : url;
            if (!url.Contains("://") || url.StartsWith("file://"))
            {
                try { data = File.ReadAllBytes(path); }
                catch (Exception e) { error = e.Message; }
            }
            else error = AssetServer.Download(url);
        }
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

        public override bool keepWaiting { get { return false; } }
        public Texture2D texture { get { return new Texture2D { name = Path.GetFileName(url), data = data }; } }
        public AssetBundle assetBundle { get { return error == null ? new AssetBundle { name = Path.GetFileName(url) } : null; } }
        public void Dispose() { }
    }

    public sealed class AssetBundle : Object
    {
        public Object LoadAsset(string name) { return Resources.Placeholder(name, typeof(GameObject)); }
    }
}
