/*
 * Fills one help page in a list: two subject labels plus either a scrolling text body or a set of
 * keyed entries. Init caches the child parts on first use. If a body label exists, it word-wraps
 * the text to the label's maxWidth, resets the inner scroll to the top and forces it to start.
 * Without a body label, it writes HelpPopupState's text for each key into ContentsList/<key>/Text.
 * SetParentScrolling and SetContentsScroll link the inner scroll to the outer list or lock it,
 * when the inner scroll exists.
 */
using UnityEngine;
using System.Collections.Generic;

public class HelpPageListItemContainer : UIListItemContainer
{
    SpriteText _subjectTop;
    SpriteText _subjectBottom;
    SpriteText _contents;

    UIScrollList _contentsScroll;
    TextListItemContainer _contentsItem;

    /// <summary>
    /// Child paths relative to this item; the body label sits inside the inner scroll list's single
    /// text item.
    /// </summary>
    readonly string _subjectTopPath    = "Text_SubjectTop";
    readonly string _subjectBottomPath = "Text_SubjectBottom";
    readonly string _contentsScrollPath = "ScrollList_Contents";
    readonly string _contentsItemPath  = "ScrollList_Contents/TextListItemContainer";
    readonly string _contentsPath      = "ScrollList_Contents/TextListItemContainer/Text";
    readonly string _contentsListPath  = "ContentsList/";

    public void Init(string subjectTopText, string subjectBottomText, string contentsText, List<string> contentsList)
    {
        CacheObject();

        _subjectTop.Text    = subjectTopText;
        _subjectBottom.Text = subjectBottomText;

        if (_contents != null)
        {
            _contents.Text = Util.WordwrapStringAll( contentsText, _contents.maxWidth, new Util.GetStringWidthCallback(_contents.GetWidth) );
            _contents.Text = Util.WordwrapStringAll( contentsText, _contents.maxWidth, new Util.GetStringWidthCallback(_contents.GetWidth) );

            TextScrollInit();

            if ( _contentsScroll != null )
            {
                _contentsScroll.ForcedStart();
            }
        }
        else
        {
            // Keys with no matching child are skipped; contentsList must be non-null on this path.
            for (int i=0; i<contentsList.Count; ++i)
            {
                SpriteText t = Util.GetChild<SpriteText>(transform, Util.Concat(_contentsListPath, contentsList[i], "/Text"));
                
                if ( t != null )
                {
                    t.Text = HelpPopupState.GetText(contentsList[i]);
                }
            }
        }
    }

    public void SetParentScrolling( UIScrollList parentScroll )
    {
        if (_contentsScroll != null)
        {
            _contentsScroll.parentScroll = parentScroll;
        }
    }
    
    public void SetContentsScroll( bool enable )
    {
        if (_contentsScroll != null)
        {
            _contentsScroll.touchScroll = enable;
        }
    }
    
    public void TextScrollInit()
    {
        if (_contentsScroll != null)
        {    
            // Jumps to position 0 with linear easing and lays the items out again for the current
            // text.
            _contentsScroll.ScrollListTo(0, 0, EZAnimation.EASING_TYPE.Linear);
            _contentsScroll.RepositionItems();
        }
    }
    
    /// <summary>
    /// Looks each part up only while its field is null, so later Init calls reuse them. The two
    /// subject labels must exist, while the scroll, text item and body label may be absent. The
    /// text item is marked as not fixed in size.
    /// </summary>
    private void CacheObject()
    {
        if (_subjectTop == null)
        {
            _subjectTop = gameObject.transform.Find(_subjectTopPath).GetComponent<SpriteText>();
        }

        if (_subjectBottom == null)
        {
            _subjectBottom = gameObject.transform.Find(_subjectBottomPath).GetComponent<SpriteText>();
        }

        if (_contentsItem == null)
        {
            Transform temp = gameObject.transform.Find(_contentsItemPath);

            if (temp != null)
            {
                _contentsItem = temp.GetComponent<TextListItemContainer>();
                
                if (_contentsItem != null)
                {
                    _contentsItem.staticItemSize = false;
                }
            }
        }

        if (_contentsScroll == null)
        {
            Transform temp = gameObject.transform.Find(_contentsScrollPath);
            
            if (temp != null)
            {
                _contentsScroll = temp.GetComponent<UIScrollList>();
            }
        }

        if (_contents == null)
        {
            Transform temp = gameObject.transform.Find(_contentsPath);

            if (temp != null)
            {
                _contents = gameObject.transform.Find(_contentsPath).GetComponent<SpriteText>();
            }
        }
    }
}
