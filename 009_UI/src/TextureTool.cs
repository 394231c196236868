/*
 * Loads images by URL through an on-disk cache and hands them to IDownTexture listeners. The first
 * DownTexture call creates a singleton that makes the cache folder under persistentDataPath and
 * starts the UpdateDown coroutine. Each URL has one DownTextureVO in dataDic that gathers
 * listeners. The coroutine handles pending entries one at a time: it tries the cached file, falls
 * back to the network, saves a PNG, keeps the texture and calls each listener that is still
 * active.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Down texture.
///TextureTool.DownTexture( url ); 开始下载图片
/// </summary>

public class DownTextureVO
{
    private string url;
    private string path;
    private Texture2D texture;
    /// <summary>
    /// Listeners waiting for this URL; emptied on every send, whether or not each listener was
    /// called.
    /// </summary>
    private List<IDownTexture> callbackList = new List<IDownTexture>();
    /// <summary>
    /// The callbacks are copied here and callbackList is cleared first, so listeners added during
    /// the loop wait for the next send.
    /// </summary>
    private List<IDownTexture> sendList = new List<IDownTexture>();

    public DownTextureVO(string path, string url, IDownTexture callback)
    {
        this.url = url;
        // The cache file name is the URL's hash code appended to the folder path, with no
        // extension.
        this.path = path + url.GetHashCode();
        AddCallback(callback);
    }

    public string Path
    {
        get { return path; }
    }

    public string Url
    {
        get { return url; }
    }


    public bool HasCallback
    {
        get { return callbackList != null && callbackList.Count > 0; }
    }

    public void AddCallback(IDownTexture callback)
    {
        if (callback == null) return;
        // Null and duplicate listeners are ignored.
        if (callbackList.Count == 0 || callbackList.IndexOf(callback) == -1)
        {
            callbackList.Add(callback);
        }
    }

    public bool HasTexture
    {
        get { return texture != null; }
    }

    public void SendCallback(Texture2D texture)
    {
        // A null texture keeps whatever texture the entry already had, but listeners are still
        // called.
        if (texture != null) this.texture = texture;
        SendCallback();
    }

    public void SendCallback()
    {
        if (!HasCallback) return;


        sendList.Clear();

        sendList.AddRange(callbackList);

        callbackList.Clear();

        for (int i = 0; i < sendList.Count; i++)
        {
            var temp = sendList[i];
            // Inactive listeners are skipped and, having been removed from callbackList already,
            // get no later call.
            if (temp != null && temp.IsActive())
            {
                temp.TextureComplete(url, texture);
            }
        }

    }
}

public class TextureTool : MonoBehaviour
{
    private Dictionary<string, DownTextureVO> dataDic = new Dictionary<string, DownTextureVO>();
    private List<DownTextureVO> dataList = new List<DownTextureVO>();

    private static TextureTool mInstance;
    /// <summary>
    /// Built lazily: the first access creates the GameObject and runs Init, which starts the
    /// coroutine.
    /// </summary>
    private static TextureTool Instance
    {
        get
        {
            if (mInstance == null)
            {
                GameObject go = new GameObject("TextureTool");

                mInstance = go.AddComponent<TextureTool>();
                mInstance.Init();
            }


            return mInstance;
        }

    }


    private string path;

    void Init()
    {

        // Cache folder under persistentDataPath, created if absent.
        path = Application.persistentDataPath + "/ImageCache/";
        HowinLog.Log("ImageCachePath", path);
        if (!Directory.Exists(path)) 
        {
            Directory.CreateDirectory(path);
        }
        StartCoroutine(UpdateDown());

    }

    /// <summary>
    /// Each pass works through the dataList snapshot, then refills it from every dataDic entry that
    /// has listeners and waits one frame. A new request is therefore handled on a later pass.
    /// </summary>
    IEnumerator UpdateDown()
    {


        while (true)
        {

            DownTextureVO vo;
            for (int i = 0; i < dataList.Count; i++)
            {
                vo = dataList[i];
                // Entries that are already loaded only notify their listeners.
                if (vo.HasTexture)
                {
                    vo.SendCallback();
                    continue;
                }

                WWW www = null;
                Texture2D texture2d = null;

                if (File.Exists(vo.Path))
                {
                    www = new WWW("file://" + vo.Path);

                    yield return www;

                    if (string.IsNullOrEmpty(www.error))
                    {
                        texture2d = www.texture;

                        HowinLog.Log("WWW file Complete");
                    }
                    else
                    {
                        www.Dispose();
                        www = null;
                    }
                }

                if (www == null)
                {
                    HowinLog.Log("WWW www start " + vo.Url);
                    www = new WWW(vo.Url);
                    yield return www;
                    if (string.IsNullOrEmpty(www.error))
                    {
                        texture2d = www.texture;
                        // Waits one frame before encoding and writing the PNG to the cache file.
                        yield return 1;
                        File.WriteAllBytes(vo.Path, texture2d.EncodeToPNG());
                        HowinLog.Log("WWW www Complete");
                    }
                    else
                    {
                        // On a network error texture2d stays null, so listeners receive null. The
                        // entry stays without a texture, so a later request for the URL tries
                        // again.
                        HowinLog.Log("WWW www Error ");
                    }
                }
                vo.SendCallback(texture2d);

            }

            // Cleared after the pass and then rebuilt from dataDic.
            dataList.Clear();

            var iter = dataDic.GetEnumerator();
            while (iter.MoveNext())
            {
                var keypair = iter.Current;
                var cachedVo = keypair.Value;

                if (cachedVo.HasCallback) dataList.Add(cachedVo);
            }

            yield return null;

        }


    }

    /// <summary>
    /// 获取图片回调方式
    /// </summary>
    /// <param name="url"></param>
    /// <param name="callback"></param>
    public static void DownTexture(string url, IDownTexture callback)
    {
        Instance.AddDownTexture(url, callback);
    }

    /// <summary>
    /// An empty URL is answered with null at once. A known URL with a texture is answered
    /// immediately; otherwise the listener waits for the coroutine, and an unknown URL gets a new
    /// entry.
    /// </summary>
    private void AddDownTexture(string url, IDownTexture callback)
    {
        HowinLog.Log("AddDownTexture", url, callback);
        if (string.IsNullOrEmpty(url))
        {
            if (callback != null) callback.TextureComplete(url, null);
            return;
        }
        DownTextureVO vo;
        if (dataDic.TryGetValue(url, out vo))
        {
            vo.AddCallback(callback);
            if (vo.HasTexture) vo.SendCallback();
        }
        else
        {
            dataDic.Add(url, new DownTextureVO(path, url, callback));
        }

    }
}
