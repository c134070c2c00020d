/*
 * Renders a text string as a Unity mesh built from a dynamic Font, with one quad of four vertices
 * and six triangle indices for each character slot. Setting Text, InputText or EmoticonText runs
 * UpdateText, which turns emoticon tags into spaces, strips colour tags into displayTxt with
 * per-glyph colours, optionally fits the text to LineMaxWidth by font size, spacing, x scale,
 * wrapping or ellipsis, then lays out vertices, UVs and colours and uploads them to the
 * MeshFilter. Glyph metrics are fetched at one fixed size and scaled by fontSize. When the font
 * atlas is rebuilt the same input is laid out again. UpdateClipping and UnClip redo only the
 * geometry, trimmed to a clip rectangle or not, without recomputing colours.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

#region RequireElement
// Unity adds a MeshRenderer and MeshFilter when the component is attached; Init still looks both
// up and adds any it does not find before using them.
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
#endregion

[ExecuteInEditMode()]
public sealed partial class UIDynamicLabel : MonoBehaviour
{
    /// <summary>
    /// Read only by SetMeshInfo: LEFT is the fall-through branch, RIGHT pushes the earlier glyphs
    /// of the current line leftward as each glyph is added, and CENTER moves the new glyph right
    /// while moving earlier ones left.
    /// </summary>
    public enum TEXT_ANCHOR                             //TEXT 출력방향
    {
        LEFT            = 0,
        CENTER          = 1,
        RIGHT           = 2
    }
   
    /// <summary>
    /// Applied at each '\n' in SetMeshInfo: TOP moves the pen down for the next line, BOTTOM lifts
    /// every earlier quad so the last line stays at the pen's height, and CENTER both lifts earlier
    /// quads and lowers the pen by half the font height plus LineSpace.
    /// </summary>
    public enum TEXT_ALIGN                              //TEXT 정렬방향
    {
        TOP             = 0,
        CENTER          = 1,
        BOTTOM          = 2
    }

    /// <summary>
    /// Result of comparing the measured width with LineMaxWidth in AutoResize: PLUS when narrower,
    /// MINUS when wider, and NONE when exactly equal, which ends the fitting at once.
    /// </summary>
    public enum AUTORESIZE_ADD                          //상자크기 대비 글자크기 체크
    {
        NONE            = 0,
        PLUS            = 1,
        MINUS           = 2
    }

    /// <summary>
    /// Picks the branch of AutoResize; FONTSIZE, CHAR_SPACING and XSCALE are first reset to their
    /// maximum by InitResize, while MULTILINE and ELIIPSIS edit displayTxt itself.
    /// </summary>
    public enum AUTORESIZE_TYPE                         //오버했을경우 글자크기 조절방식
    {
        NONE            = 0,
        FONTSIZE        = 1,
        MULTILINE       = 2,
        CHAR_SPACING    = 3,
        XSCALE          = 4,
        ELIIPSIS        = 5
    }

    /// <summary>
    /// Only read when isGradation is set; UpdateColor uses it to choose which quad corners take
    /// startColor and which take endColor.
    /// </summary>
    public enum GRADATION_ALIGN                //그라데이션 정렬방향
    {
        LEFT_TO_RIGHT = 0,
        TOP_TO_BOTTOM = 1
    }

    /// <summary>
    /// One entry per character kept by ParseStringToDynamicText; isColorTag false means the label's
    /// own colour or gradient applies to that glyph.
    /// </summary>
    private sealed class ColorTagInfo
    {
        public bool isColorTag;
        public Color colorTag = Color.white;
    }

    private sealed class ColorPosition
    {
        public int startPos;
        public int endPos;
        public Color color = Color.white;
    }

    /// <summary>
    /// Glyph metrics are always requested at this size and then scaled by FontScaleValue; with
    /// fontSize 20 every measured width is halved.
    /// </summary>
    private const int   defaultfont = 40;          // 사이즈 계산에 기본으로서 사용하는 폰트 사이즈(바꿀 필요 없음)
    private const int   yOffSet     = 15;           // 폰트 테스쳐 소모를 위한 오프셋(바꿀 필요없음)
    private const int   spaceMargin = 15;           // 공백 문자 여백(바꿀 필요없음)
    /// <summary>
    /// Upper limit applied by IsEmoticonMaxStr.
    /// </summary>
    private const int   emoticonMax = 5;

    /// <summary>
    /// Chooses between the flat textColor and the startColor/endColor gradient in UpdateColor; a
    /// colour tag on a glyph overrides both.
    /// </summary>
    [HideInInspector]
    public bool isGradation;
    [HideInInspector]
    public Color textColor      = new Color(1, 1, 1, 1); //텍스트 컬러

    [HideInInspector]
    public GRADATION_ALIGN gradationAlign;
    [HideInInspector]
    public Color startColor     = new Color(1, 1, 1, 1); //그라데이션 시작 컬러
    [HideInInspector]
    public Color endColor       = new Color(1, 1, 1, 1); //그라데이션 끝 컬러

    /// <summary>
    /// After UpdateText this holds the input with each emoticon tag replaced by one space but
    /// colour tags still present; ParseStringToDynamicText reads it.
    /// </summary>
    [HideInInspector]
    public string currentTxt    = string.Empty;     //텍스트( '\n' 는 개행문자)
    /// <summary>
    /// Kept so OnFontTextureRebuilt can lay the same input out again, and so UpdateText can tell a
    /// new text from a rebuild when deciding whether to destroy emoticon children.
    /// </summary>
    private string originalTxt  = string.Empty;     //원래 텍스트(컬러태그 체크 제외한..)  
    /// <summary>
    /// What is drawn and what the text getters return: colour tags removed, and possibly wrapped or
    /// shortened by AutoResize. Its length fixes the size of every mesh array, one slot per
    /// character.
    /// </summary>
    private string displayTxt = string.Empty;


    /// <summary>
    /// Besides the inspector value, FONTSIZE resizing overwrites this in InitResize and AutoResize.
    /// </summary>
    [HideInInspector]
    public int fontSize         = 20;               //폰트에 할당한 텍스쳐의 한 문자 사이즈
    [HideInInspector]
    public FontStyle fontStyle;                     //폰트 스타일
    /// <summary>
    /// Added once per line break in local units, after the font height has been scaled.
    /// </summary>
    [HideInInspector]
    public float LineSpace      = 1;                //줄 간격
    [HideInInspector]
    public TEXT_ANCHOR anchor   = TEXT_ANCHOR.LEFT; //문장 정렬         
    [HideInInspector]
    public TEXT_ALIGN align;                        //줄바꿈 시 세로 정렬
    /// <summary>
    /// In play mode Init replaces this with UIManager.instance.dynamicFontAsset; outside play mode
    /// the assigned font is kept.
    /// </summary>
    public Font font;

    [HideInInspector]
    public AUTORESIZE_TYPE resizeType = AUTORESIZE_TYPE.NONE;

    /// <summary>
    /// Copy of displayTxt taken before AutoResize, so GetTextWidthFromMultiLine and
    /// GetStartPosFromMutlineText search the unwrapped text.
    /// </summary>
    private string resizeBeforeTxt = string.Empty;

    #region AUTO_RESIZE변수
    /// <summary>
    /// Target width for auto-resize; zero or less turns resizing off. It is compared with
    /// GetDynamicTextWidth, which already includes transform.localScale.x.
    /// </summary>
    [HideInInspector]
    public int LineMaxWidth               = 0;

    /// <summary>
    /// Passed unchanged to Util.WordwrapStringAll in MULTILINE mode.
    /// </summary>
    [HideInInspector]
    public int PossibleLineSpaceCount     = 0;

    /// <summary>
    /// Lower bound for CharSpacing in CHAR_SPACING mode; maxCharSpacing is the upper bound and the
    /// value InitResize starts from.
    /// </summary>
    [HideInInspector]
    public float minCharSpacing;
    /// <summary>
    /// Gap added after every glyph in both layout and width measurement. It keeps its initial 3
    /// unless CHAR_SPACING mode sets it.
    /// </summary>
    private float CharSpacing             = 3f;

    [HideInInspector]
    public float maxCharSpacing           = 1f;

    /// <summary>
    /// Bounds for fontSize in FONTSIZE mode; fitting starts at maxFontSize and steps by one.
    /// </summary>
    [HideInInspector]
    public int minFontSize              = 1;

    [HideInInspector]
    public int maxFontSize              = 20;

    /// <summary>
    /// Bounds for transform.localScale.x in XSCALE mode; fitting starts at maxFontScale and steps
    /// by 0.01.
    /// </summary>
    [HideInInspector]
    public float minFontScale           = .1f;

    [HideInInspector]
    public float maxFontScale           = 1;
    #endregion

    #region COLOR

    /// <summary>
    /// Filled by ParseStringToDynamicText and read by UpdateColor through the glyph counter in
    /// SetMeshInfo; empty when the text has no colour tags.
    /// </summary>
    private List<ColorTagInfo> colorTag = new List<ColorTagInfo>();
    #endregion

    #region EMOTICON
    
    /// <summary>
    /// Key is the position of the single space that replaced an emoticon tag, value is the tag
    /// text; UpdateEmoticon looks up the spawned child by the key's string.
    /// </summary>
    private Dictionary<int, string> emoticonTag = new Dictionary<int, string>();
    
    /// <summary>
    /// Animation components found under spawned emoticons, so StopAni can halt them; cleared when a
    /// new text replaces the old one.
    /// </summary>
    private List<Animation> emoAni = new List<Animation>();

    #endregion

    //렌더링 관련 변수
    private Mesh mesh;              // 폰트 메쉬
    private MeshRenderer meshRenderer;
    private MeshFilter meshFilter;
    /// <summary>
    /// True only after Init has found a font; while false the unclipped bounds and GetHeight report
    /// zero.
    /// </summary>
    private bool initialize;        // 초기화 체그 변수
    /// <summary>
    /// Four corners per character of displayTxt in the order left-top, right-top, right-bottom,
    /// left-bottom, so the character at index i owns slots i*4 to i*4+3. Spaces and line breaks get
    /// no glyph, so their four corners coincide and draw nothing.
    /// </summary>
    private Vector3[] vertices;     // 할당된 메쉬 버텍스
    /// <summary>
    /// Two triangles per character slot, built in RefreshMeshInfo.
    /// </summary>
    private int[] triangles;        // 할당된 메쉬 삼각
    private Vector2[] uv;           // 할당된 메쉬 UV
    private Color[] color;          // 할당된 메쉬 색상
    
    //여백 부족 관련
    private Vector3 unclippedTL = Vector3.zero; //Txt가 출력되는 왼쪽  
    private Vector3 unclippedBR = Vector3.zero; //Txt가 출력되는 오른쪽  

    /// <summary>
    /// Clip rectangle in the label's local space, set by UpdateClipping and read by UpdateClipped.
    /// </summary>
    private Rect localClipRect;

    /// <summary>
    /// Set when EmoticonText is used so that a font atlas rebuild parses emoticon tags again.
    /// </summary>
    private bool isEmoticonTxt;



    private void Awake()
    {   
        Init();
    }

    /// <summary>
    /// When the label has text but its font reference is gone, clearing initialize lets Init run
    /// again and take the manager's font asset. Only Init runs here; the mesh itself is rebuilt by
    /// the next text update or atlas rebuild.
    /// </summary>
    private void OnEnable()
    {
        if (string.IsNullOrEmpty(originalTxt))
        {
            return;
        }

        if (font == null)
        {
            if (UIManager.instance.dynamicFontAsset != null)
            {
                initialize = false;
                Init();
            }
        }
    }

    /// <summary>
    /// Font.textureRebuilt is a static event, so the handler Init added has to be removed here or
    /// the event keeps calling into a destroyed label; Init only subscribes when it has a font,
    /// which is why the removal is guarded the same way.
    /// </summary>
    private void OnDestroy()
    {
        if (font != null)
        {
            Font.textureRebuilt -= OnFontTextureRebuilt;
        }
        if (mesh != null)
        {
            mesh.Clear();
        }
        if( emoAni != null)
        {
            emoAni.Clear();
        }

        displayTxt = string.Empty;
        initialize = false;
        currentTxt = string.Empty;
        resizeBeforeTxt = string.Empty;
    }

    /// <summary>
    /// Ratio between the wanted size and the size metrics are fetched at: fontSize 20 gives 20/40 =
    /// 0.5.
    /// </summary>
    private float FontScaleValue
    {
        get
        {
            return (float)fontSize/(float)defaultfont;
        }
    }

    #region outInputProperty
    /// <summary>
    /// The getter returns displayTxt, which can differ from the value set: colour tags are stripped
    /// and AutoResize may wrap or shorten it.
    /// </summary>
    public string Text
    {
        get { return displayTxt; }
        set
        {
            UpdateText(value);
        }
    }

    //컬러태그 체크 무시 ( 영문만 출력해야 할경우 사용.
    public string InputText
    {
        get { return displayTxt; }
        set
        {
            UpdateText(value, false);            
        }
    }

    public string EmoticonText
    {
        get { return displayTxt; }
        set
        {
            // The flag is set before the update so the same emoticon parsing is repeated after a
            // font atlas rebuild.
            isEmoticonTxt = true;
            UpdateText(value, true, true);
        }
    }

    #endregion

    
    public Vector3    UnclippedTopLeft
    {
        get
        {
            if (!initialize)
            {
                return Vector3.zero;
            }

            return unclippedTL;
        }
    }

    public Vector3    UnclippedBottomRight
    {
        get
        {
            if (!initialize)
            {
                return Vector3.zero;
            }

            return unclippedBR;
        }
    }

   

	public float GetHeight
	{
		get
		{
		    // Zero before Init, or while no mesh data exists.
		    if (!initialize || vertices == null || vertices.Length <= 0)
		    {
		        return 0f;
		    }

			// Difference of the vertical bounds found by SetMeshInfo.
			return unclippedTL.y - unclippedBR.y;
		}
	}

    /// <summary>
    /// Counts the lines of displayTxt, so line breaks added by MULTILINE wrapping are included; an
    /// empty text still reports one line.
    /// </summary>
    public int GetDisplayLineCount()
    {
        int count = 1;
        for (int i = 0; i < displayTxt.Length; ++i)
        {
            if (displayTxt[i] == '\n')
            {
                ++count;
            }

        }

        return count;
    }

    /// <summary>
    /// findStr is used as a regular expression on resizeBeforeTxt, and the match index is then used
    /// to walk displayTxt from the same position; if nothing matches, Index is 0 and the walk
    /// starts at the first character.
    /// </summary>
    public float GetTextWidthFromMultiLine(string findStr)
    {
        Match match = Regex.Match(resizeBeforeTxt, findStr);
        int startNum = match.Index;

        // A match lying past the end of the drawn text gives zero width.
        if ( displayTxt.Length < startNum)
        {
            return 0f;
        }

        float width = 0f;
        for (int i = 0; i < findStr.Length; ++i)
        {
            int count = startNum + i;
            if (count >= displayTxt.Length )
            {
                break;
            }

            // A line break inserted by wrapping takes a slot of its own; it is skipped, and the
            // findStr character at that step is not counted.
            if (displayTxt[count].Equals('\n'))
            {
                continue;
            }

            // Only characters that still equal findStr at the same offset add width: each adds its
            // scaled glyph width plus CharSpacing, with no space margin or emoticon width as
            // GetDynamicTextWidth adds.
            if (displayTxt[count].Equals(findStr[i]))
            {
                CharacterInfo info = new CharacterInfo();
                bool success = font.GetCharacterInfo(findStr[i], out info, defaultfont, fontStyle);

                float charSpaceWidth = info.vert.width * FontScaleValue + CharSpacing;

                width += charSpaceWidth;
            }
        }

        // Scaled by localScale.x so the result is comparable with LineMaxWidth.
        width = width * transform.localScale.x;

        return width;
    }

    /// <summary>
    /// Measuring function for AutoResize and the word wrapper. Each non-newline character adds its
    /// glyph width at size 40 times FontScaleValue plus CharSpacing; an emoticon position adds
    /// Emoticon.emoticonWidth, and a space also adds spaceMargin scaled. Example with fontSize 20
    /// and CharSpacing 3: a glyph 24 wide adds 24*0.5+3 = 15. The total is then multiplied by
    /// localScale.x.
    /// </summary>
    public float GetDynamicTextWidth(string str)
    {
        float width = 0f;
        for (int i = 0; i < str.Length; ++i)
        {
            if (str[i].Equals('\n'))
            {
                continue;
            }

            CharacterInfo info = new CharacterInfo();
            bool success = font.GetCharacterInfo(str[i], out info, defaultfont, fontStyle);

            int dnt = 0;
            // The index i is matched against emoticonTag keys, which are positions in the whole
            // text, not in str.
            if( emoticonTag.Count > 0 )
            {
                if (emoticonTag.ContainsKey(i))
                {
                    dnt = Emoticon.emoticonWidth;
                }
            }
            
            float charSpaceWidth = info.vert.width * FontScaleValue + CharSpacing + dnt;

            width += charSpaceWidth;
            
            if ( str[i].Equals(' ') )
            {
                width += spaceMargin * FontScaleValue;
            }
        }

        width *= transform.localScale.x;

        return width;
    }

    /// <summary>
    /// findStr is a regular expression, so characters such as '.' or '[' act as pattern syntax. The
    /// match index picks that character's left-top corner at slot index*4; with no match Index is 0
    /// and the first character's corner is returned, in local space.
    /// </summary>
    private Vector3 GetStartPostToStr(string targetStr, string findStr)
    {
        Vector3 pos = Vector3.zero;

        Match match = Regex.Match(targetStr, findStr);
        int count = match.Index;
        if (count >= 0)
        {
            if (vertices.Length > 0)
            {
                pos = vertices[count * 4];
            }
        }

        return pos;
    }

    /// <summary>
    /// The index is found in resizeBeforeTxt but read from the vertices built for displayTxt.
    /// </summary>
    public Vector3 GetStartPosFromMutlineText(string findStr)
    {
        return GetStartPostToStr(resizeBeforeTxt, findStr);
    }

    public Vector3 GetDynamicTextStartPos(string findStr)
    {
        return GetStartPostToStr(displayTxt, findStr);
    }
    //입력된 문자에 폰트에 정의되지 않은 문자가 존재하는지 확인
    //'\n','\t','\\' 의 문자와 컬러태그는 허용되지 않음
    public static bool IsUnSupportCharacter(string message)
    {
        // Rejects line breaks, tabs and backslashes first, then any '[#' followed by six to eight
        // hex digits and ']'; the end tag '[-]' does not match that pattern.
        for (int i = 0; i < message.Length; ++i)
        {
            if (message[i].Equals('\n') ||message[i].Equals('\t') || message[i].Equals('\\'))
            {
                return true;
            }
        }

        Match match = Regex.Match(message, "\\[\\#([0-9]|[abcdefABCDEF]){6,8}\\]");
        return match != null && match.Length > 0;
    }

    #region OUTSIDE_USE
    //폰트의 아틀라스가 재구성 되었을 경우 호출
    private void OnFontTextureRebuilt(Font changedFont)
    {
        // The event is raised for every font's atlas, so rebuilds of other fonts are ignored.
        if (changedFont != font)
        {
            return;
        }

        // After an atlas rebuild the stored UVs point at old glyph places, so the whole layout is
        // redone from the raw input; colour tags are parsed on this path whichever setter supplied
        // the text.
        UpdateText(originalTxt, true, isEmoticonTxt);        
    }

    public void Init()
    {
        // The body runs once; callers force a rerun by clearing initialize first, as OnEnable and
        // UpdateText do.
        if (!initialize)
        {
            // Set before the setup so it can be cleared again at the end when no font is found,
            // letting the next call retry.
            initialize = true;
                       
            meshRenderer = this.gameObject.GetComponent<MeshRenderer>();

            // An added renderer gets shadows and light probes turned off.
            if (meshRenderer == null)
            {
                meshRenderer = this.gameObject.AddComponent<MeshRenderer>();

                meshRenderer.castShadows = false;
                meshRenderer.receiveShadows = false;
                meshRenderer.useLightProbes = false;
            }

            meshFilter = this.gameObject.GetComponent<MeshFilter>();

            if (meshFilter == null)
            {
                meshFilter = this.gameObject.AddComponent<MeshFilter>();
            }

            if (mesh == null)
            {
                mesh = new Mesh();
            }

            if (Application.isPlaying)
            {
                font = UIManager.instance.dynamicFontAsset;
            }

            if (font != null)
            {
                meshRenderer.material = font.material;
                // Paired with the removal in OnDestroy.
                Font.textureRebuilt += OnFontTextureRebuilt;
                font.RequestCharactersInTexture(".", defaultfont, fontStyle);
            }
            else
            {
                initialize = false;
            }
        }
    }


    /// <summary>
    /// Same path as the Text setter, with colour tags parsed and no emoticons.
    /// </summary>
    public void SetTextInEditor(string text)
    {
        UpdateText(text);
    }
    #endregion

    #region UPDATE_TEXT
    /// <summary>
    /// The steps run in a fixed order: emoticon tags become spaces in currentTxt before colour tags
    /// are stripped into displayTxt; the unwrapped copy is saved; InitResize resets the fitting
    /// value so AutoResize starts from the maximum; RefreshMeshInfo sizes the arrays only after
    /// AutoResize has settled displayTxt's length; SetMeshInfo fills them and SetText uploads the
    /// mesh.
    /// </summary>
    private void UpdateText(string text, bool isColoTagCheck = true, bool isEmoticonCheck = false)
    {
        // Without a font, clearing the flag lets Init search for one again.
        if (font == null)
        {
            initialize = false;
        }

        Init();

        if (font == null)
        {
            return;
        }

        // Every later GetCharacterInfo call uses defaultfont and fontStyle, so the characters are
        // put into the atlas at that size and style first.
        font.RequestCharactersInTexture(text, defaultfont, fontStyle);

        // A new text removes the old text's emoticons at once, so they are made anew where the new
        // one has them; a rebuild of the same text keeps them.
        if (originalTxt != text)
        {
            foreach (int key in emoticonTag.Keys)
            {
                Transform oldEmoticon = Util.GetChild<Transform>(this.transform, key.ToString());
                if (oldEmoticon != null)
                {
                    DestroyImmediate(oldEmoticon.gameObject);
                }
            }
            emoAni.Clear();
        }

        originalTxt = text;
        currentTxt = text;
        ParseStringToEmoticonText(isEmoticonCheck);
        ParseStringToDynamicText(isColoTagCheck);
        // Taken before any wrapping or ellipsis changes displayTxt.
        resizeBeforeTxt = displayTxt;

        InitResize();

        AutoResize();

        RefreshMeshInfo();

        SetMeshInfo();

        SetText();
    }

    /// <summary>
    /// Works only when emoticon parsing is asked for: each emoticon tag becomes one space in
    /// currentTxt, and emoticonTag records where that space will be. Matching runs on a copy with
    /// surrogate pairs removed, while the replacement runs on currentTxt itself.
    /// </summary>
    private void ParseStringToEmoticonText(bool isEmoticonParse)
    {
        emoticonTag.Clear();

        string insertTxt = " ";

        if ( isEmoticonParse )
        {
            string detectTxt = currentTxt;

            detectTxt = ReplaceUnSupportCharacter(detectTxt, string.Empty);

            string remainTxt = detectTxt;

            // The count is taken first and each round matches remainTxt again, because every round
            // shortens remainTxt.
            int matches = Regex.Matches(detectTxt, Emoticon.emoticonPattern).Count;

            for (int i = 0; i < matches; ++i)
            {
                //Found Emoticon Txt
                Match color = Regex.Match(remainTxt, Emoticon.emoticonPattern);

                if( !string.IsNullOrEmpty(color.Value))
                {
                    emoticonTag.Add(color.Index, color.Value);
                }

                // Putting one space where the tag was gives the next match the index it will have
                // in the final text. Example: with "hi" + tag + "x" + tag, the first match is at
                // 2, remainTxt becomes "hi x" + tag, and the second match is at 4, the two spaces
                // of "hi x ".
                remainTxt = remainTxt.Insert(color.Index, insertTxt);

                //0 Length
                remainTxt = remainTxt.Remove(color.Index + insertTxt.Length, color.Length);                
            }

            // The text itself gets the same single-space replacements in one pass.
            currentTxt = Regex.Replace(currentTxt, Emoticon.emoticonPattern, insertTxt);
        }
    }
    #endregion

    #region UPDATE_RESIZE
    /// <summary>
    /// Resets the value being fitted to its maximum, so each text is fitted from the top rather
    /// than from the previous text's result; XSCALE writes the transform scale directly, and
    /// MULTILINE and ELIIPSIS need no reset.
    /// </summary>
    private void InitResize()
    {
        if (resizeType == AUTORESIZE_TYPE.NONE || LineMaxWidth <= 0)
        {
            return;
        }

        if (resizeType == AUTORESIZE_TYPE.XSCALE)
        {
            transform.localScale = new Vector3(maxFontScale, transform.localScale.y, transform.localScale.z);
        }
        else
        if (resizeType == AUTORESIZE_TYPE.CHAR_SPACING)
        {
            CharSpacing = maxCharSpacing;
        }
        else
        if (resizeType == AUTORESIZE_TYPE.FONTSIZE)
        {
            fontSize = maxFontSize;
        }
    }

    private void AutoResize()
    {
        if (resizeType == AUTORESIZE_TYPE.NONE || LineMaxWidth <= 0)
        {
            return;
        }

        // Measures displayTxt once and returns when it fits exactly; otherwise the resize type
        // decides what changes, with the stepping modes remeasuring after each step.
        AUTORESIZE_ADD resize = AUTORESIZE_ADD.NONE;

        float textWidth = GetDynamicTextWidth(displayTxt);

        if (textWidth < LineMaxWidth)
        {
            resize = AUTORESIZE_ADD.PLUS;
        }
        else if (textWidth > LineMaxWidth)
        {
            resize = AUTORESIZE_ADD.MINUS;
        }

        if (resize == AUTORESIZE_ADD.NONE)
        {
            return;
        }

        bool adjust = true;

        if (resizeType == AUTORESIZE_TYPE.MULTILINE)
        {
            // Wrapping runs whether the text was too wide or too narrow, with GetDynamicTextWidth
            // as the width measure.
            displayTxt = Util.WordwrapStringAll( displayTxt, LineMaxWidth, new Util.GetStringWidthCallback(GetDynamicTextWidth), PossibleLineSpaceCount );
        }
        else if (resizeType == AUTORESIZE_TYPE.ELIIPSIS)
        {
            float totWidth = GetDynamicTextWidth(displayTxt);            
            bool addDot = false;
            
            // Drops the last character until the text fits; an empty text measures zero and
            // LineMaxWidth is positive here, so the loop ends.
            while (totWidth > LineMaxWidth)
            {
                //문자열이 길어서 유니코드 포인트가 넘어갔을때
                //넘어간 만큼 지우고 ...으로 표시해줌
                addDot = true;
                displayTxt = displayTxt.Remove(displayTxt.Length - 1, 1);

                totWidth = GetDynamicTextWidth(displayTxt);
                
            }
            // The last three kept characters become "...": "abcdefgh" trimmed to "abcdef" ends as
            // "abc...". Texts trimmed to three or fewer characters get no dots.
            if (displayTxt.Length > 3 && addDot)
            {
                displayTxt = displayTxt.Remove(displayTxt.Length - 3, displayTxt.Length - (displayTxt.Length - 3));
                displayTxt = Util.Concat(displayTxt, "...");

                // Emoticons whose keys lie past the dots' start are dropped; for "abc..." (length
                // 6) keys above 3 go. The keys are collected first because a Dictionary cannot be
                // changed while it is enumerated.
                List<int> keyNumList = new List<int>();
                Dictionary<int, string>.Enumerator it = emoticonTag.GetEnumerator();
                while (it.MoveNext())
                {
                    if (it.Current.Key > displayTxt.Length - 3)
                    {
                        keyNumList.Add(it.Current.Key);
                    }
                }

                for (int i = 0; i < keyNumList.Count; ++i)
                {
                    emoticonTag.Remove(keyNumList[i]);
                }
                keyNumList.Clear();

            }
        }
        else if (resizeType == AUTORESIZE_TYPE.CHAR_SPACING)
        {

            // The current spacing is clamped into the range before stepping.
            if (CharSpacing < minCharSpacing)
            {
                CharSpacing = minCharSpacing;
            }
            else if (CharSpacing > maxCharSpacing)
            {
                CharSpacing = maxCharSpacing;
            }

            if (resize == AUTORESIZE_ADD.MINUS)
            {
                // Steps down by 0.5 and remeasures until the text fits. Example with max 3 and min
                // 1: 2.5, 2, 1.5, then 1 reaches the minimum and stops without measuring.
                while (CharSpacing > minCharSpacing && adjust)
                {
                    CharSpacing -= .5f;

                    if (CharSpacing <= minCharSpacing)
                    {
                        CharSpacing = minCharSpacing;
                        adjust = false;
                    }

                    if (adjust)
                    {
                        float width = GetDynamicTextWidth(displayTxt);
                        if (width <= LineMaxWidth)
                        {
                            adjust = false;
                        }
                    }
                }
            }
            else if (resize == AUTORESIZE_ADD.PLUS)
            {
                // Grows by 0.5 and stops at the first step whose width reaches or passes
                // LineMaxWidth, keeping that step, or at maxCharSpacing.
                while (CharSpacing < maxCharSpacing && adjust)
                {
                    CharSpacing += .5f;

                    if (CharSpacing >= maxCharSpacing)
                    {
                        CharSpacing = maxCharSpacing;
                        adjust = false;
                    }

                    if (adjust)
                    {
                        float width = GetDynamicTextWidth(displayTxt);
                        if (width >= LineMaxWidth)
                        {
                            adjust = false;
                        }
                    }
                }
            }

        }
        else if (resizeType == AUTORESIZE_TYPE.FONTSIZE)
        {

            if (fontSize < minFontSize)
            {
                fontSize = minFontSize;
            }
            else if (fontSize > maxFontSize)
            {
                fontSize = maxFontSize;
            }

            if (resize == AUTORESIZE_ADD.MINUS)
            {
                // Same scheme with a step of one point; each step changes FontScaleValue and so
                // every measured glyph width.
                while (fontSize > minFontSize && adjust)
                {
                    fontSize--;

                    if (fontSize <= minFontSize)
                    {
                        fontSize = minFontSize;
                        adjust = false;
                    }

                    if (adjust)
                    {
                        float width = GetDynamicTextWidth(displayTxt);
                        if (width <= LineMaxWidth)
                        {
                            adjust = false;
                        }
                    }
                }
            }
            else if (resize == AUTORESIZE_ADD.PLUS)
            {
                while (fontSize < maxFontSize && adjust)
                {
                    fontSize++;

                    if (fontSize >= maxFontSize)
                    {
                        fontSize = maxFontSize;
                        adjust = false;
                    }

                    if (adjust)
                    {
                        float width = GetDynamicTextWidth(displayTxt);
                        if (width >= LineMaxWidth)
                        {
                            adjust = false;
                        }
                    }
                }
            }
        }
        else if (resizeType == AUTORESIZE_TYPE.XSCALE)
        {

            // A scale within 0.1 of either bound snaps to it: with bounds 0.1 and 1, a scale of
            // 0.15 becomes 0.1 and 0.95 becomes 1.
            if (transform.localScale.x < minFontScale + .1f)
            {
                transform.localScale = new Vector3(minFontScale, transform.localScale.y, transform.localScale.z);
            }
            else if (transform.localScale.x > maxFontScale - .1f)
            {
                transform.localScale = new Vector3(maxFontScale, transform.localScale.y, transform.localScale.z);
            }

            if (resize == AUTORESIZE_ADD.MINUS)
            {
                // Shrinks by 0.01 per step; the measured width includes localScale.x, so each step
                // narrows it until it fits or minFontScale is reached.
                while (transform.localScale.x > minFontScale && adjust)
                {
                    transform.localScale = new Vector3(transform.localScale.x - .01f, transform.localScale.y, transform.localScale.z);

                    if (transform.localScale.x <= minFontScale)
                    {
                        transform.localScale = new Vector3(minFontScale, transform.localScale.y, transform.localScale.z);
                        adjust = false;
                    }

                    if (adjust)
                    {
                        float width = GetDynamicTextWidth(displayTxt);
                        if (width <= LineMaxWidth)
                        {
                            adjust = false;
                        }
                    }
                }
            }
            else if (resize == AUTORESIZE_ADD.PLUS)
            {
                while (transform.localScale.x < maxFontScale && adjust)
                {
                    transform.localScale = new Vector3(transform.localScale.x + .01f, transform.localScale.y, transform.localScale.z);

                    if (transform.localScale.x >= maxFontScale)
                    {
                        transform.localScale = new Vector3(minFontScale, transform.localScale.y, transform.localScale.z);
                        adjust = false;
                    }

                    if (adjust)
                    {
                        float width = GetDynamicTextWidth(displayTxt);
                        if (width >= LineMaxWidth)
                        {
                            transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z);
                            adjust = false;
                        }
                    }
                }
            }
        }
    }

    #endregion

    #region DRAW_MESH

    /// <summary>
    /// Sizes every array for the final displayTxt, one slot per character, and resets each corner
    /// to zero and each colour to white before SetMeshInfo writes the glyphs.
    /// </summary>
    private void RefreshMeshInfo()
    {
        vertices = new Vector3[displayTxt.Length * 4];
        uv = new Vector2[displayTxt.Length * 4];
        color = new Color[displayTxt.Length * 4];
        triangles = new int[displayTxt.Length * 6];

        for (int i = 0; i < displayTxt.Length; ++i)
        {
            vertices[i * 4] = Vector3.zero;
            vertices[i * 4 + 1] = Vector3.zero;
            vertices[i * 4 + 2] = Vector3.zero;
            vertices[i * 4 + 3] = Vector3.zero;
            uv[i * 4] = Vector2.zero;
            uv[i * 4 + 1] = Vector2.zero;
            uv[i * 4 + 2] = Vector2.zero;
            uv[i * 4 + 3] = Vector2.zero;
            color[i * 4] = Color.white;
            color[i * 4 + 1] = Color.white;
            color[i * 4 + 2] = Color.white;
            color[i * 4 + 3] = Color.white;
        }

        for (int i = 0; i < displayTxt.Length; ++i)
        {
            // Each quad is split into the triangles (0,1,2) and (0,2,3) of its corners: for i = 2
            // the indices are 8, 9, 10, 8, 10, 11.
            triangles[i * 6] = i * 4;
            triangles[i * 6 + 1] = i * 4 + 1;
            triangles[i * 6 + 2] = i * 4 + 2;
            triangles[i * 6 + 3] = i * 4;
            triangles[i * 6 + 4] = i * 4 + 2;
            triangles[i * 6 + 5] = i * 4 + 3;
        }
    }


    private void SetMeshInfo(bool isColorUpdate = true, bool isClipped = false)
    {
        // Lays out displayTxt in one pass. totalWidth is the pen offset (x along the line, y down
        // the lines), correctPos the horizontal spacing built up on the current line, width the
        // previous glyph's width at size 40, and newLineSpaceCount the index of the last line
        // break, from which RIGHT and CENTER reshift the line. colorCount is the colorTag index
        // passed to UpdateColor and textCount the emoticon key checked per space or glyph.
        Vector3 totalWidth = Vector3.zero;
        int colorCount = 0;
        int textCount = 0;
        float width = 0f;
        int newLineSpaceCount = 0;
        float correctPos = 0;

        for (int i = 0; i < displayTxt.Length; ++i)
        {
            // A space draws no quad; it advances the pen by spaceMargin scaled, which also makes
            // room for an emoticon standing at that position.
            if (displayTxt[i].Equals(' '))
            {
                totalWidth.x += spaceMargin * FontScaleValue; ;
                totalWidth = UpdateEmoticon(textCount, totalWidth, correctPos);
                textCount++;
            }
            else if (displayTxt[i].Equals('\n'))
            {
                if (align == TEXT_ALIGN.TOP)
                {
                    // Example with fontSize 20 and LineSpace 1: the pen drops 20*0.5+1 = 11 units.
                    totalWidth.y -= (fontSize * FontScaleValue + LineSpace);
                }
                else if (align == TEXT_ALIGN.BOTTOM)
                {
                    // The pen stays; instead every quad placed so far rises by one line, so the
                    // last line sits at the pen's height and the text grows upward.
                    float lastWidthOffset = ((fontSize * FontScaleValue) + LineSpace);

                    for (int j = 0; j < i; ++j)
                    {
                        int count = j * 4;
                        vertices[count].y += lastWidthOffset;
                        vertices[count + 1].y += lastWidthOffset;
                        vertices[count + 2].y += lastWidthOffset;
                        vertices[count + 3].y += lastWidthOffset;
                    }
                }
                else if (align == TEXT_ALIGN.CENTER)
                {
                    // Splits the move: earlier quads rise by half the font height plus LineSpace
                    // and the pen drops by the same amount, 20*0.5*0.5+1 = 6 for fontSize 20.
                    float lastWidthOffset = (fontSize * 0.5f * FontScaleValue) + LineSpace;

                    for (int j = 0; j < i; ++j)
                    {
                        int count = j * 4;
                        vertices[count].y += lastWidthOffset;
                        vertices[count + 1].y += lastWidthOffset;
                        vertices[count + 2].y += lastWidthOffset;
                        vertices[count + 3].y += lastWidthOffset;
                    }

                    totalWidth.y -= (fontSize * 0.5f * FontScaleValue + LineSpace);
                }

                // Horizontal state restarts for the new line.
                correctPos = 0;
                totalWidth.x = 0;
                newLineSpaceCount = i;
                width = 0f;

            }
            else
            {
                CharacterInfo info = new CharacterInfo();

                bool success = font.GetCharacterInfo(displayTxt[i], out info, defaultfont, fontStyle);

                UpdateVertex(info, i);

                UpdateUV(info, i);

                if (isColorUpdate)
                {
                    UpdateColor(colorCount, i);
                }

                int count = i * 4;

                // Places the quad at the pen before the anchor shift.
                vertices[count] += totalWidth;
                vertices[count + 1] += totalWidth;
                vertices[count + 2] += totalWidth;
                vertices[count + 3] += totalWidth;

                if (anchor == TEXT_ANCHOR.RIGHT)
                {
                    // The new glyph stays at the pen while every earlier glyph of the line moves
                    // left by half the previous width plus half this one, scaled, plus
                    // CharSpacing, so the line grows leftward.
                    correctPos = (width * 0.5f + info.vert.width * 0.5f) * FontScaleValue + CharSpacing;
                    for (int j = newLineSpaceCount; j < i; ++j)
                    {
                        int count2 = j * 4;
                        vertices[count2].x -= correctPos;
                        vertices[count2 + 1].x -= correctPos;
                        vertices[count2 + 2].x -= correctPos;
                        vertices[count2 + 3].x -= correctPos;
                    }
                }
                else if (anchor == TEXT_ANCHOR.CENTER)
                {
                    // newLineSpaceCount starts at 0, so the i == 1 case keeps the second character
                    // of the first line from being treated as a line start; otherwise the first
                    // character of each line adds no spacing.
                    if ((i > 0 && newLineSpaceCount != i - 1) || i == 1)
                    {
                        correctPos += info.vert.width * 0.5f * FontScaleValue
                            + CharSpacing * 0.5f;
                    }

                    vertices[count].x += correctPos;
                    vertices[count + 1].x += correctPos;
                    vertices[count + 2].x += correctPos;
                    vertices[count + 3].x += correctPos;


                    // Earlier glyphs of the line move left by half the previous width while the
                    // new one moves right, keeping the line around the origin.
                    float centerTxtOffset = (width * 0.5f) * FontScaleValue + CharSpacing * 0.5f;
                    for (int j = newLineSpaceCount; j < i; ++j)
                    {
                        int count2 = j * 4;
                        vertices[count2].x -= centerTxtOffset;
                        vertices[count2 + 1].x -= centerTxtOffset;
                        vertices[count2 + 2].x -= centerTxtOffset;
                        vertices[count2 + 3].x -= centerTxtOffset;
                    }
                }
                else
                {
					// Centres sit half the previous width plus half this width apart, plus
					// CharSpacing. Example at scale 0.5 with widths 20 and 30 and spacing 3:
					// (10+15)*0.5+3 = 15.5, leaving a gap of 3 between the quads. The first glyph
					// gets half its own width plus CharSpacing, so its left edge lands at
					// CharSpacing.
					correctPos += (width * 0.5f + info.vert.width * 0.5f) * FontScaleValue + CharSpacing;

                    vertices[count].x += correctPos;
                    vertices[count + 1].x += correctPos;
                    vertices[count + 2].x += correctPos;
                    vertices[count + 3].x += correctPos;
                }

                // An emoticon keyed at this position pushes the pen right by its width.
                totalWidth = UpdateEmoticon(textCount, totalWidth, correctPos);

                width = info.vert.width;
                colorCount++;
                textCount++;
            }
        }

        if (vertices != null && vertices.Length > 0)
        {
            if (!string.IsNullOrEmpty(displayTxt))
            {
                unclippedTL = Vector3.zero;
                unclippedBR = Vector3.zero;
                for (int i = 0; i < displayTxt.Length; ++i)
                {
                    int current = i * 4;

                    unclippedTL.x = Mathf.Min(unclippedTL.x, vertices[current + 3].x - 5f); //safe x pos
                    unclippedTL.y = Mathf.Max(unclippedTL.y, vertices[current + 3].y + 5f); //safe y pos
                    unclippedBR.x = Mathf.Max(unclippedBR.x, vertices[current + 1].x);
                    unclippedBR.y = Mathf.Min(unclippedBR.y, vertices[current + 1].y);

                    // With isClipped each character's quad is trimmed against localClipRect after
                    // its corners have entered the bounds.
                    if (isClipped)
                    {
                        CharacterInfo info = new CharacterInfo();
                        bool success = font.GetCharacterInfo(displayTxt[i], out info, defaultfont, fontStyle);
                        UpdateClipped(i, info);
                    }
                }
            }
        }
        else
        {
            unclippedTL = Vector3.zero;
            unclippedBR = unclippedTL;
        }
    }

    /// <summary>
    /// When index is an emoticon key, spawns the emoticon child at the pen plus lastposX plus 5 and
    /// returns the pen moved right by Emoticon.emoticonWidth plus 5. A child already found under
    /// the key's name is left where it is and only the pen moves, so relayouts and clipping passes
    /// do not spawn it again.
    /// </summary>
    private Vector3 UpdateEmoticon(int index, Vector3 pos, float lastposX)
    {
        if (emoticonTag.Count > 0)
        {
            if (emoticonTag.ContainsKey(index))
            {
                Transform findObj = Util.GetChild<Transform>(this.transform, index.ToString());
                if ( findObj != null )
                {                  
                    pos.x += Emoticon.emoticonWidth + 5;
                    return pos;
                }

                Vector3 posData = pos;
                posData.x += lastposX + 5f;

                Transform emoficonObj = Emoticon.SetResource(index, this.transform, emoticonTag[index], posData);                

                pos.x += Emoticon.emoticonWidth + 5;

                if ( emoficonObj != null )
                {
                    // Only an Animation on a child named "emoticon" is recorded.
                    Animation anim = Util.GetChild<Animation>(emoficonObj, "emoticon");
                    if( anim != null )
                    {
                        emoAni.Add(anim);
                    }
                }
            }
        }

        return pos;
    }

    /// <summary>
    /// Halts every recorded emoticon animation, turns off autoplay and puts the animated object
    /// back at its local origin and unit scale; entries whose objects were destroyed compare equal
    /// to null and are skipped.
    /// </summary>
    public void StopAni()
    {
        if (emoAni != null)
        {
            for (int i = 0; i < emoAni.Count; ++i)
            {
                if (emoAni[i] != null)
                {
                    emoAni[i].Stop();
                    emoAni[i].playAutomatically = false;
                    emoAni[i].gameObject.transform.localScale = Vector3.one;
                    emoAni[i].gameObject.transform.localPosition = Vector3.zero;
                }
            }
        }
    }

    //쿼드의 버텍스 위치 설정
    private void UpdateVertex(CharacterInfo info, int index)
    {
        // The quad is centred on x = 0 and hangs from vert.yMax lifted by yOffSet, before scaling.
        // Example at fontSize 20 with width 24, yMax 30 and height 28: x runs from -6 to 6, the
        // top is (30+15)*0.5 = 22.5 and the bottom (45-28)*0.5 = 8.5.
        float vertWidthHalf = -info.vert.width * .5f;
        
        float vertMinX = vertWidthHalf;
        float vertMaxX = vertMinX + info.vert.width;

        float vertMaxY = info.vert.yMax + yOffSet;
        float vertMinY = vertMaxY - info.vert.height;

        vertMinX *= FontScaleValue;
        vertMaxX *= FontScaleValue;
        vertMaxY *= FontScaleValue;
        vertMinY *= FontScaleValue;

        int crtCount = index * 4;

        vertices[crtCount] = new Vector3(vertMinX, vertMaxY, 0);//Left-Top
        vertices[crtCount + 1] = new Vector3(vertMaxX, vertMaxY, 0);//Right-Top
        vertices[crtCount + 2] = new Vector3(vertMaxX, vertMinY, 0);//Right-Bottom
        vertices[crtCount + 3] = new Vector3(vertMinX, vertMinY, 0);//Left-Bottom
    }


    private void UpdateUV(CharacterInfo info, int index)
    {

        // Corner order matches UpdateVertex. For a flipped glyph, stored rotated in the atlas, the
        // right-top corner takes (xMin, yMax) instead of (xMax, yMin), swapping the axes across
        // the quad; the Vector3 values are narrowed to Vector2.
        float uvMinX = info.uv.xMin;
        float uvMaxY = info.uv.yMax;
        float uvMaxX = info.uv.xMax;
        float uvMinY = info.uv.yMin;

        int crtCount = index * 4;

        if (info.flipped)
        {
            uv[crtCount] = new Vector3(uvMinX, uvMinY, 0);
            uv[crtCount + 1] = new Vector3(uvMinX, uvMaxY, 0);
            uv[crtCount + 2] = new Vector3(uvMaxX, uvMaxY, 0);
            uv[crtCount + 3] = new Vector3(uvMaxX, uvMinY, 0);
        }
        else
        {
            uv[crtCount] = new Vector3(uvMinX, uvMinY, 0);
            uv[crtCount + 1] = new Vector3(uvMaxX, uvMinY, 0);
            uv[crtCount + 2] = new Vector3(uvMaxX, uvMaxY, 0);
            uv[crtCount + 3] = new Vector3(uvMinX, uvMaxY, 0);
        }                
    }

    private void UpdateColor(int colorNum, int index)
    {
        // A colour-tag entry wins when the text had tags; otherwise the flat textColor or the
        // gradient applies. TOP_TO_BOTTOM gives the top corners startColor and the bottom ones
        // endColor; LEFT_TO_RIGHT gives the right corners (1 and 2) startColor and the left ones
        // endColor.
        index *= 4;

        if(colorTag != null)
        {
            if (colorTag.Count > 0)
            {
                if (colorTag[colorNum].isColorTag)
                {
                    color[index] = colorTag[colorNum].colorTag;
                    color[index + 1] = colorTag[colorNum].colorTag;
                    color[index + 2] = colorTag[colorNum].colorTag;
                    color[index + 3] = colorTag[colorNum].colorTag;
                    return;
                }
            }
        }

        if (!isGradation)
        {
            color[index] = textColor;
            color[index + 1] = textColor;
            color[index + 2] = textColor;
            color[index + 3] = textColor;
        }
        else
        {
            if (gradationAlign == GRADATION_ALIGN.TOP_TO_BOTTOM)
            {
                color[index] = startColor;
                color[index + 1] = startColor;
                color[index + 2] = endColor;
                color[index + 3] = endColor;
            }
            else
            {
                color[index] = endColor;
                color[index + 1] = startColor;
                color[index + 2] = startColor;
                color[index + 3] = endColor;
            }
        }
    }

    private void SetText()
    {
        if (mesh == null)
        {
            return;
        }

        // Clear comes first because Unity checks triangle indices against the vertex count when
        // they are assigned; a shorter text would otherwise leave old indices pointing past the
        // new vertex array.
        mesh.Clear();
        mesh.vertices = vertices;
        mesh.uv = uv;
        mesh.colors = color;
        mesh.triangles = triangles;
        mesh.RecalculateNormals();
        meshFilter.mesh = mesh;
    }

    private void UpdateClipped(int index, CharacterInfo info){
        // Trims one quad against localClipRect. Only one side is handled per quad, checked in the
        // order top, bottom, left, right. A quad wholly beyond that side collapses by moving two
        // corners onto the other two; a quad crossing it has corners moved to the clip edge and
        // their UVs shifted by the share lying past it.
        index *= 4;

        // Corner 0 is the left-top and corner 2 the right-bottom, as UpdateVertex writes them.
        float textMinY = vertices[index].y;
        float textMaxY = vertices[index+2].y;        
        // Heights and widths come from the glyph metrics at size 40, unscaled.
        float textHeight = Mathf.Abs(info.vert.height);        
        
        float textMinX = vertices[index].x;        
        float textMaxX = vertices[index+2].x;
        float textWidth = info.vert.width;       
        
        //uv
        float minuvY = info.uv.yMax;
        float minuvX = info.uv.yMin;
        float uvHeight = Mathf.Abs(info.uv.height);
        float maxuvY = info.uv.xMin;
        float maxuvX = info.uv.xMax;
        float uvWidth = info.uv.width;
                
        //clip cross top
        if (textMaxY > localClipRect.yMax)
        {
            //total width of whole text element is outside clipping
            if (textMinY > localClipRect.yMax)
            {
                vertices[index + 2].y = vertices[index + 3].y = textMinY;
            }
            //portion is outside clipping
            else
            {
                //percent of total width that is inside
                float percentInside = (textMaxY - localClipRect.yMax) / textHeight;              
                vertices[index + 2].y = vertices[index + 3].y = localClipRect.yMax;
                //uvs
                if(!info.flipped){
                    uv[index + 2].y = uv[index + 3].y = minuvY+uvHeight*percentInside;                 
                }else{
                    uv[index + 2].x = uv[index + 3].x = maxuvX-uvWidth*percentInside;                 
                }
            }
        }
        //clip cross bottom
        else if (textMinY < localClipRect.y)
        {
            //total width of whole element is outside clipping
            if (textMaxY < localClipRect.y)
            {
                vertices[index].y = vertices[index + 1].y = textMaxY;
            }
            //portion is outside clipping (even if none of the text is inside clipping tho)
            else
            {
                //percent of total width that is inside
                float percentInside = (localClipRect.y - textMinY) / textHeight;
                vertices[index].y = vertices[index + 1].y = localClipRect.y;
                if(!info.flipped){
                    uv[index].y = uv[index + 1].y = minuvX - uvHeight * percentInside;
                }else{
                    uv[index].x = uv[index + 1].x = maxuvY + uvWidth * percentInside;
                }
            }
        }
        //clip cross left
        else if (textMinX < localClipRect.x)
        {
            //total width of whole element is outside clipping
            if (textMaxX < localClipRect.x)
            {
                //vertices xs = bottom right
                vertices[index].x = vertices[index + 3].x = textMaxX;
            }
            //portion is outside clipping (even if none of the text is inside clipping tho)
            else
            {
                //percent of total width that is inside
                float percentInside = (localClipRect.x - textMinX) / textWidth;
                vertices[index].x = vertices[index + 3].x = localClipRect.x;
                if(!info.flipped){
                    uv[index].x = uv[index + 3].x = maxuvY + uvWidth * percentInside;
                }else{
                    uv[index].y = uv[index + 3].y = minuvX - uvHeight * percentInside;
                }
            }
        }
        //clip cross right
        else if (textMaxX > localClipRect.xMax)
        {
            //total width of whole element is outside clipping
            if (textMinX > localClipRect.xMax)
            {
                vertices[index + 1].x = vertices[index + 2].x = textMinX;
            }
            //some portion is outside clipping
            else
            {
                //percent of total width that is inside
                float percentInside = (textMaxX - localClipRect.xMax) / textWidth;
              
                vertices[index + 1].x = vertices[index + 2].x = localClipRect.xMax;
                if(!info.flipped){
                    uv[index + 1].x = uv[index + 2].x = maxuvX - uvWidth * percentInside;
                }else{
                    uv[index+1].y = uv[index+2].y = minuvY+uvHeight*percentInside;
                }
            }
        }
    }
    #endregion

    #region UPDATE_CLIPPING

    /// <summary>
    /// Converts the clip rectangle into the label's local space with the world-to-local matrix,
    /// lays the text out again without recomputing colours, trims each quad, and writes positions
    /// and UVs into the mesh. An empty text returns at once.
    /// </summary>
    public void UpdateClipping(Rect3D clippingRect)
    {
        if (string.IsNullOrEmpty(displayTxt))
        {
            return;
        }

        localClipRect = Rect3D.Multiply(clippingRect, transform.worldToLocalMatrix).ToRect();

        SetMeshInfo( false, true );

        SetClipping();
    }

    public void UnClip()
    {
        // A fresh layout without trimming restores every quad and its UVs.
        SetMeshInfo( false, false );

        SetClipping();
    }

    private void SetClipping()
    {
        if (mesh == null)
        {
            return;
        }

        // Only positions and UVs change; the arrays keep the length SetText last uploaded, since
        // RefreshMeshInfo has not run in between.
        meshFilter.mesh.vertices = vertices;

        meshFilter.mesh.uv = uv;
    }
    #endregion

    private void OnDrawGizmos()
    {
        // Draws a red box LineMaxWidth wide and 40 units tall around the label's y, starting at
        // the first corner's x; that x is local while the offset added is the world position.
        // Nothing is drawn when resizeType is NONE.
        Gizmos.color = Color.red;

        if (resizeType == AUTORESIZE_TYPE.NONE)
        {
            return;
        }

        if (vertices != null && vertices.Length > 0)
        {
            if (!string.IsNullOrEmpty(displayTxt))
            {
                float posX = vertices[0].x;
                float posY = 20f;
                float posY2 = -20f;

                posX += transform.position.x;
                posY2 += transform.position.y;
                posY += transform.position.y;

                Gizmos.DrawLine(new Vector3(posX, posY2), new Vector3(posX + LineMaxWidth, posY2));
                Gizmos.DrawLine(new Vector3(posX, posY2), new Vector3(posX, posY));
                Gizmos.DrawLine(new Vector3(posX + LineMaxWidth, posY2), new Vector3(posX + LineMaxWidth, posY));
                Gizmos.DrawLine(new Vector3(posX, posY), new Vector3(posX + LineMaxWidth, posY));
            }
        }
    }

    /// <summary>
    /// Strips the colour tags ([#RRGGBB] or [#RRGGBBAA] opens a colour, [-] closes it) from
    /// currentTxt into displayTxt. When the text holds any tag, colorTag gets one entry per drawn
    /// glyph (newlines draw nothing), as UpdateColor reads it; otherwise it stays empty and the
    /// label colour applies.
    /// </summary>
    private void ParseStringToDynamicText(bool isColorTagCheck)
    {
        colorTag.Clear();

        // With no check, an empty text or no tag at all, displayTxt is the text as is and colorTag
        // stays empty, so UpdateColor falls back to the label's own colours.
        if (!isColorTagCheck || string.IsNullOrEmpty(currentTxt) || !Regex.IsMatch(currentTxt, colorTagPattern))
        {
            displayTxt = currentTxt;
            return;
        }

        System.Text.StringBuilder builder = new System.Text.StringBuilder(currentTxt.Length);
        bool inColor = false;
        Color current = Color.white;
        int pos = 0;
        while (pos < currentTxt.Length)
        {
            // The "^" anchor makes a tag count only where it begins exactly at pos.
            Match tag = Regex.Match(currentTxt.Substring(pos), "^" + colorTagPattern);
            if (tag.Success)
            {
                // The end tag turns colouring off but keeps the last colour in current.
                if (tag.Value == colorEndTag)
                {
                    inColor = false;
                }
                else
                {
                    string hex = tag.Groups[1].Value;
                    current = Util.StringToColor(hex);
                    // An eight-digit tag takes its alpha from the last two digits: "80" gives
                    // 128/255, about 0.5.
                    if (hex.Length == 8)
                    {
                        current.a = System.Int32.Parse(hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber) / 255f;
                    }
                    inColor = true;
                }
                pos += tag.Length;
                continue;
            }

            char c = currentTxt[pos];
            builder.Append(c);
            if (!c.Equals('\n'))
            {
                ColorTagInfo info = new ColorTagInfo();
                info.isColorTag = inColor;
                info.colorTag = current;
                colorTag.Add(info);
            }
            pos++;
        }

        displayTxt = builder.ToString();
    }

    /// <summary>
    /// Group 1 holds the hex digits of an opening tag; the end-tag alternative leaves it empty.
    /// </summary>
    private const string colorTagPattern = @"\[#([0-9a-fA-F]{8}|[0-9a-fA-F]{6})\]|\[-\]";
    private const string colorEndTag = "[-]";

    /// <summary>
    /// Replaces the characters the dynamic font cannot draw (those outside the basic plane, which
    /// take two UTF-16 units) with the given text.
    /// </summary>
    private static string ReplaceUnSupportCharacter(string text, string replacement)
    {
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }

        // Matches a high surrogate followed by a low one; a lone surrogate is left in place.
        return Regex.Replace(text, @"[\uD800-\uDBFF][\uDC00-\uDFFF]", replacement);
    }

    /// <summary>
    /// Keeps the first emoticonMax emoticons of a message and drops the tags past them, so a chat
    /// line never draws more than that many.
    /// </summary>
    public static string IsEmoticonMaxStr(string msg)
    {
        if (string.IsNullOrEmpty(msg))
        {
            return msg;
        }

        int found = 0;
        // found counts matches left to right through the delegate: with seven tags the first five
        // stay and the last two become empty strings.
        return Regex.Replace(msg, Emoticon.emoticonPattern, delegate (Match match)
        {
            found++;
            return (found <= emoticonMax) ? match.Value : string.Empty;
        });
    }
}
