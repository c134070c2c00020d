/*
 * Maps image URLs to cached files under the texture folder of the persistent data path, and starts
 * their downloads. LoadImage registers the URL's file path in a static dictionary, then adds an
 * ImageDownloader to the parent object; its Start downloads and displays the image. The Remove
 * methods delete cached files and drop their mappings, and GetFilePath and GetUrl look entries up
 * in either direction.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class TextureFileManager
{
    // key : url, value : 파일 저장위치(full경로)
    private static Dictionary<string, string> m_textureDic = new Dictionary<string,string>();

    /// <summary>
    /// 파일이 이미 있을경우, 이미지 파일을 캐쉬해서 사용하도록 한다.
    /// </summary>
    /// <param name="parentTrans">전체 wrap영역의 트랜스폼</param>
    /// <param name="defaultTrans">다운로드 준비상태 출력용 이미지of트랜스폼</param>
    /// <param name="url">파일 url</param>
    /// <param name="filename">파일 이름</param>
    /// <param name="bForceRefresh">강제로 리프레쉬</param>
    /// <param name="callback">로드할 영역</param>
    public static void LoadImage(Transform parentTrans,
                                 Transform defaultTrans,
                                 string url,
                                 string filename,
                                 bool bForceRefresh = false,
                                 Action<PackedSprite> callback = null)
    {
        if (url == null || url == string.Empty)
            return;

        if (FileUtil.ExistsFile(filename) == true)
            return;

        string basicFilePath = DeviceFilePathManager.PersistentDataPath() + "/texture/";

        if (Directory.Exists(basicFilePath) == false)
        {
            DirectoryInfo dirInfo = Directory.CreateDirectory(basicFilePath);
        }

        // With forced refresh, the old file and mapping are removed first. Otherwise
        // AddTextureFile keeps any existing mapping, so a URL seen before keeps its earlier path
        // even when the file name differs.
        if (bForceRefresh == true)
            RemoveCahcheTextureFile(url);
        
        // Example: filename "a.png" is registered as the persistent data path plus
        // "/texture/a.png".
        AddTextureFile(url, basicFilePath + filename);
        string myFilePath = GetFilePath(url);

        // The downloader's Start runs later, after SetImageInfo has filled it in.
        ImageDownloader down = parentTrans.gameObject.AddComponent<ImageDownloader>();
        down.SetImageInfo(defaultTrans, url, myFilePath, filename, callback);
    }

    
    
    /// <summary>
    /// 로컬에 저장된 텍스쳐 파일 모두 삭제 
    /// </summary>
    public static void RemoveAllTextureFile()
    {
        string basicPath = DeviceFilePathManager.PersistentDataPath() + "/texture/";
        if (Directory.Exists(basicPath) == false)
            return;

        // GetFiles lists only the files directly in the folder; subfolders are left alone.
        string[] filePaths = Directory.GetFiles(basicPath);
        foreach (string path in filePaths)
        {
            FileUtil.DeleteFileOrDirectory(path);
        }

        m_textureDic.Clear();
    }


    /// <summary>
    /// <para>이미지 파일을 캐쉬 사전등록시킴</para>
    /// </summary>
    /// <param name="url"></param>
    /// <param name="path"></param>
    public static void AddTextureFile(string url, string path)
    {
        // The first registration wins: a second path for the same URL is ignored.
        if (m_textureDic.ContainsKey(url) == false)
        {
            m_textureDic.Add(url, path);
        }
    }

    
     /// <summary>
     /// 캐쉬된 주소값에 해당하는 텍스쳐만 삭제
     /// </summary>
    public static void RemoveCahcheTextureFile(string url)
    {
        if (m_textureDic.ContainsKey(url) == false)
        {
            return;
        }

        FileUtil.DeleteFileOrDirectory(m_textureDic[url]);
        m_textureDic.Remove(url);
    }


    public static void RemoveCahcheTextureFileByPath(string fullPath)
    {
        if (m_textureDic.ContainsValue(fullPath) == false)
        {
            return;
        }

        FileUtil.DeleteFileOrDirectory(fullPath);
        // Only the first URL mapped to this path is removed. The break also avoids changing the
        // dictionary while it is still being enumerated, which would throw.
        foreach (KeyValuePair<string, string> pair in m_textureDic)
        {
            if (pair.Value.Equals(fullPath))
            {
                m_textureDic.Remove(pair.Key);
                break;
            }
        }
    }


    public static string GetFilePath(string url)
    {
        if (m_textureDic.ContainsKey(url) == false)
        {
            return null;    
        } 

        return m_textureDic[url];
    }


    /// <summary>
    /// Several URLs can share one path, so all matching URLs are returned; an unknown path gives an
    /// empty array.
    /// </summary>
    public static string[] GetUrl(string path)
    {
        List<string> url_list = new List<string>();
        foreach (KeyValuePair<string, string> pair in m_textureDic)
        {
            if (true == pair.Value.Equals(path))
            {
                url_list.Add(pair.Key);
            }
        }
        
        return url_list.ToArray();
    }
}
