// Stand-in for the game's remote asset server (an outside service: the pets' model bundles are
// downloaded from it by WWW.LoadFromCacheOrDownload): it holds no bundles, so every download from
// it answers failed, and the game takes its failed-download path.
namespace UnityEngine
{
    public static class AssetServer
    {
        // the error a download of url ends with
        public static string Download(string url)
        {
            return "download failed: the asset server stand-in holds no bundles (" + url + ")";
        }
    }
}
