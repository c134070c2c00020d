/*
 * Keeps an in-game debug log as a singleton created on first use. Log cuts each message to 5000
 * characters, adds a prefix chosen by DebugType, and stores it in a buffer of at most 300 entries,
 * dropping the oldest first. The buffer fills whether or not the log panel is shown. While the
 * panel node is active, each message is also added as a list item built from a prefab, and
 * SetActive rebuilds the list from the buffer when the panel opens.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DebugLogList
{
    // fixed properties
    public const float DEFAULT_WIDTH = 800;

    // used constants
    private const int LOG_MAX_BUFFER_COUNT = 300;
    /// <summary>
    /// Longer messages are cut in AlignMessage to this many characters plus "...".
    /// </summary>
    private const int LOG_MAX_SIZE = 5000;

    // used ui
    //  - scroll_object
    private UIScrollList uiresult;

    // used temporaries
    //  - buffer
    private List<string> listBuffer;

    // used assetBundles
    //  - prefab item
    private UnityEngine.Object mPrefabItem;


    /// <summary>
    /// Runs on first access to Instance; it needs the common UI and the content loader ready, since
    /// it looks both up at once.
    /// </summary>
    public DebugLogList()
    {
        // buffer
        listBuffer = new List<string>();

        // ui init
        uiresult = GameUI.uiCommonUI.transform.Find("Debug/Log/LogHistory").GetComponent<UIScrollList>();

        // asset load
        mPrefabItem = Game.contents.Load("Prefabs/DebugLogListItem", typeof(GameObject));
    }

    // member method

    public static DebugLogList Instance
    {
        get
        {
            if (instance == null)
                instance = new DebugLogList();
            return instance;
        }
    }
    // get node
    public GameObject GetNode()
    {
        return GameUI.uiCommonUI.transform.Find("Debug/Log").gameObject;
    }
    // switch on
    public void SetActive(bool isOn)
    {
        var rootobj = GetNode();

        // The list is emptied on both open and close; while closed, only the buffer holds the
        // messages.
        uiresult.ClearList(true);
        
        if(isOn)
        {
            // The list is refilled from the buffer only when the node was hidden; if it was
            // already shown, the list stays empty after the clear above.
            if(!rootobj.activeSelf)
            {
                // add previous all message
                foreach (var item in listBuffer)
                {
                    var obj = GetListItem(item);

                    // attach item
					uiresult.AddItem(obj);
					obj.SetActive(true);
                }

                uiresult.ScrollPosition = 1f;
            }
        }

        rootobj.SetActive(isOn);
    }

    private GameObject GetListItem(string message)
    {
        GameObject resultobj = GameObject.Instantiate(mPrefabItem) as GameObject;

        // message
        SpriteText messagetext = resultobj.transform.Find("Text").GetComponent<SpriteText>();
        messagetext.Text = message;

        // item
        return resultobj;
    }

    /// <summary>
    /// Log keeps the view at the end only when it is already past 95% of the scroll range;
    /// otherwise the scroll position is left alone.
    /// </summary>
    const float THRESHOLD_POSITON = 0.95f;

    // interfaces methods
    public void Log(string message, DebugType type = DebugType.NORMAL)
    {
        string show = AlignMessage(message);
        string prefix = string.Empty;
        switch (type)
        {
            case DebugType.NORMAL: prefix = "[#ffffff]"; break;
            case DebugType.WARNING: prefix = "[#ffff70]"; break;
            case DebugType.ERROR: prefix = "[#ff2020]"; break;
        }
        // The prefix becomes part of the stored text, so a rebuild in SetActive shows the same
        // prefixed message.
        show = show.Insert(0, prefix);

        // remove debug console messages
        while (listBuffer.Count >= LOG_MAX_BUFFER_COUNT)
        {
            // Oldest entries are dropped before adding, so the buffer holds at most 300 after this
            // call. While the panel is shown, the first list item is removed too, keeping list and
            // buffer in the same order.
            if (GetNode().activeSelf)
            {
                // if need to remove item from visibled ui use this code
                uiresult.RemoveItem(0, true);
            }

            listBuffer.RemoveAt(0);
        }

        // visible
        if (GetNode().activeSelf)
        {
            //showmessage
            var obj = GetListItem(show);

            // attach item
            uiresult.AddItem(obj);

            if (uiresult.ScrollPosition > THRESHOLD_POSITON)
                uiresult.ScrollPosition = 1f;
        }

        listBuffer.Add(show);
    }

    // interal inner methods

    private string AlignMessage(string message)
    {
        // A 6000-character message becomes its first 5000 characters plus "...", 5003 in all.
        if (message.Length > LOG_MAX_SIZE)
        {
            // cut very long message
            return message.Substring(0, LOG_MAX_SIZE) + "...";
        }

        return message;
    }

    private List<string> SplitMessage(string message)
    {
        List<string> result = new List<string>();

        while (message.Length > LOG_MAX_SIZE)
        {
            // cut very long message
            result.Add(message.Substring(0, LOG_MAX_SIZE));
            message = message.Remove(0, LOG_MAX_SIZE);
        }

        result.Add(message);

        return result;
    }

    /// <summary>
    /// Empties both buffer and visible list; the panel's active state does not change.
    /// </summary>
    public void Clear()
    {
        listBuffer.Clear();
        uiresult.ClearList(true);
    }

    // memeber variables
    public static Vector2 scrollPos;
    static DebugLogList instance;


    public enum DebugType
    {
        NORMAL,
        WARNING,
        ERROR
    }
}
