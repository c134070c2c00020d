/*
 * Fetches one image for a sprite and caches it on disk. SetImageInfo must fill in the URL, file
 * path, target transform and callback before Start begins the Download coroutine. When the device
 * has a connection, the image is downloaded and written to the path as PNG. Whatever file is then
 * at that path, new or left from before, is loaded into a texture for this object's PackedSprite
 * and handed to the callback.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public sealed class ImageDownloader : MonoBehaviour
{
    private Action<PackedSprite> m_callback;
    private Transform m_defaultTrans;
    private string m_url;
    private string m_path;
    private string m_filename;
    
    private string TextureFileRootPath
    { 
        get { return DeviceFilePathManager.PersistentDataPath() + "/texture/"; }
    }
    

	void Start()
    {
        StartCoroutine(Download());
	}


    public void SetImageInfo(Transform defaultTrans, string url, string path, string filename, Action<PackedSprite> callback)
    {
        m_url = url;
        m_path = path;
        m_filename = filename;
        m_callback = callback;
        m_defaultTrans = defaultTrans;
    }

    IEnumerator Download()
    {
        PackedSprite sprite = null;
        System.IO.FileStream fs = null;
        float ratioScreenWidth = 0.0f;
        float ratioScreenHeight = 0.0f;
        byte[] readbinary = null;
        Texture2D loadedTex = null;

        // 인터넷이 연결되어 있는가?
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            // A failed request leaves any earlier file at the path in place, so the code below can
            // still show it.
            using (WWW www = new WWW(m_url))
            {
                yield return www;

                if (string.IsNullOrEmpty(www.error))
                {
                    m_defaultTrans.localScale = new Vector3(www.texture.width, www.texture.height, 1.0f);

                    // Re-encoding means the cached file is always PNG, whatever format the server
                    // sent.
                    byte[] bytes = www.texture.EncodeToPNG();
                    BinaryWriter writer = new BinaryWriter(File.Open(m_path, FileMode.Create));
                    writer.Write(bytes);
                    writer.Close();
                }
            }
        }

        // 다운로드한 이미지 or 재사용이미지 를 팩드스프라이트에 입힌다.
        if (File.Exists(m_path) == false)
            yield break;

        // Reached only when a file exists at the path; otherwise the coroutine has already ended
        // without calling the callback.
        fs = new System.IO.FileStream(m_path, System.IO.FileMode.Open);

        readbinary = new byte[fs.Length];
        fs.Read(readbinary, 0, (int)fs.Length);
        fs.Close();

        if (readbinary.Length == 0)
            yield break;

        ratioScreenWidth = (float)Screen.width / (float)Common.DESIGN_W;
        ratioScreenHeight = (float)Screen.height / (float)Common.DESIGN_H;

        // The 2x2 size is a placeholder; LoadImage replaces it with the image's own width and
        // height, which then set the target transform's scale.
        loadedTex = new Texture2D(2, 2, TextureFormat.ARGB32, false);
        loadedTex.LoadImage(readbinary);

        m_defaultTrans.localScale = new Vector3(loadedTex.width, loadedTex.height, 1.0f);
        sprite = GetComponent<PackedSprite>();
        sprite.renderer.material.mainTexture = loadedTex;
        if (m_callback != null)
           m_callback(sprite);
    }

    
}
