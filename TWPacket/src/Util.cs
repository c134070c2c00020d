/*
 * Static helpers shared across the game: Base64 and hex text conversion, resource-version parsing,
 * text measurement and line wrapping, server-clock time arithmetic, raycast picking, starting and
 * stopping particle and animation effects under a GameObject, color and hex conversion, gzip
 * compression of JSON payloads, and small GameObject helpers. The wrapping entry points
 * (WordwrapStringAll, WordwrapStringLite) choose word-based or character-based wrapping from the
 * text's spaces and the current language, then hand off to private workers. Every worker measures
 * candidate lines through a caller-supplied GetStringWidthCallback. Two static buffers, raycastHit
 * and _sb, are reused between calls, so the methods that touch them belong on Unity's main thread.
 * Time helpers build on TWNetwork's server clock, and the level helpers read the user-level table
 * through ActiveSkillSys.
 */
using UnityEngine;

using JsonFx.Json;

using Ionic.Zlib;

using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

public class Util
{
	/// <summary>
	/// Returns the rendered width of the given text, in the same units as the width passed to the
	/// wrap methods. The wrappers call it once per growing prefix or token, so its cost adds up on
	/// long text.
	/// </summary>
	public delegate float GetStringWidthCallback(string findStr);

    /// <summary>
    /// Format used with _sb to join two values with no separator, such as a clip-name stem and a
    /// swing number.
    /// </summary>
    private const string PairFormat = "{0}{1}";

    /// <summary>
    /// Returns 0 while TWServerManager.PrimaryNativeKey is empty. Otherwise the native bridge
    /// converts TWNetwork's current UTC server time, and its answer is returned as is.
    /// </summary>
    public static long PrimaryNativeServerTime {
		get {
			long result = 0L;
			if (TWServerManager.PrimaryNativeKey == string.Empty) {
				return result;
			}
			result = NativeBridgeInterface.GetInstance().GetTimeUtcToServer(TWNetwork.UtcCurrentServerTime);
			return result;
		}
	}

    /// <summary>
    /// Follows the same rule as PrimaryNativeServerTime, but depends on SecondaryNativeKey and asks
    /// the bridge for the local-server conversion instead.
    /// </summary>
    public static long SecondaryNativeServerTime {
		get {
			long result = 0L;
			if (TWServerManager.SecondaryNativeKey == string.Empty) {
				return result;
			}
			result = NativeBridgeInterface.GetInstance().GetTimeUtcToLocalServer(TWNetwork.UtcCurrentServerTime);
			return result;
		}
	}
    
    /// <summary>
    /// Numbering starts at 1 and each later member follows in order (2 to 7), so 0, the enum's
    /// default value, matches no named member.
    /// </summary>
    public enum UNIT_SORT_TYPE {
        SORT_ATTACK_DAMAGE = 1,
        SORT_ATTACK_SPEED,
        SORT_ATTACK_RANGE,
        SORT_HP,
        SORT_DEFENCE,
        SORT_RANGE_DAMAGE,
        SORT_MOVE_SPEED,
    }

    #region -------------- Encode/Decode method  ---------------

    //--------------------------------------------------------
    public static string EncodeTo64 (string _plain, System.Text.Encoding _encoding)
    {
        // The bytes come from the given encoding, so the same encoding must be passed to
        // DecodeFrom64. For example, "AB" in UTF-8 gives "QUI=".
        byte[] byte_plain_text = _encoding.GetBytes(_plain);

        return (System.Convert.ToBase64String(byte_plain_text));
    }

    //--------------------------------------------------------
    public static string DecodeFrom64 (string _encoded, System.Text.Encoding _encoding)
    {
        // Throws FormatException when the input is not valid Base64.
        byte[] data = System.Convert.FromBase64String(_encoded);

        return (_encoding.GetString(data));
    }

    #endregion


        #region -------------- Resource Utility  ---------------
                
    // version 0.3.8 -> 308
    // resource version string을 integer로 convert하는 함수
    // resource version 관련 작업을 integer비교로 진행할 수 있게 처리 할 수 있다
    public static int ToResourceVersionInteger(string version)
    {
        // Each dot-separated part is weighted by base_num (10000, then 100, then 1). A part above
        // 99 therefore spills into the next slot: "0.100.0" gives 10000, the same as "1.0.0".
        int head = 0;
        int base_num = 10000;

        string str_version = version;

        while (base_num > 0)
        {
            string temp1;

            // A dot at index 0 does not count, so a leading dot makes the whole remainder one
            // part. That part then fails to parse and stops the loop.
            if (str_version.IndexOf('.') > 0)
            {
                temp1 = str_version.Substring(0, str_version.IndexOf('.'));
            }
            else
            {
                temp1 = str_version;
            }

            int temp2 = 0;

            if (int.TryParse(temp1, out temp2))
            {
                head = head + temp2 * base_num;
            }
            else
            {
                // A non-numeric or empty part ends parsing, and the weight gathered so far is
                // kept. "1.2" gives 10000 + 200 = 10200, because the empty third part stops the
                // loop.
                break;
            }

            if (str_version.IndexOf('.') > 0)
            {
                str_version = str_version.Substring(str_version.IndexOf('.') + 1);
            }
            else
            {
                str_version = string.Empty;
            }

            base_num = base_num / 100;
        }

        return head;
    }

    #endregion

    #region 문자열 크기 관련 함수

    public static string GetStringFromNum(string _str)
    {
        string source = _str;
        // Returns the first run of ASCII digits, or an empty string when there is none.
        // "abc123def45" gives "123".
        return Regex.Match(source, @"[0-9]+").Value;
    }

    public static int GetStringLengthUTF_8(string _str)
    {
        string t = _str;
        // This is the UTF-8 byte count, not the character count: "a" counts 1, and a Hangul
        // syllable counts 3.
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(t);

        return bytes.GetLength(0);
    }

    public static int GetStringLengthUnicode(string _str)
    {
        string t = _str;
        // This is the UTF-16 byte count: 2 per char, and 4 for a surrogate pair. "abc" gives 6.
        byte[] bytes = System.Text.Encoding.Unicode.GetBytes(t);

        return bytes.GetLength(0);
    }

    public static string GetStringForLengthUnicode(string _str, int size)
    {
        string source = _str;
        byte[] bytes = System.Text.Encoding.Unicode.GetBytes(source);

        // size is a byte count and must not exceed the UTF-16 byte length of _str, or the copy
        // loop throws IndexOutOfRangeException. An even size such as 4 yields whole chars, here
        // the first two.
        byte[] target = new byte[size];

        for (int i = 0; i < size; i++)
        {
            target[i] = bytes[i];
        }

        return System.Text.Encoding.Unicode.GetString(target);
    }

    public static string Concat(params object[] values)
    {
        // A string is appended directly and anything else through ToString(), so a char such as
        // '\n' adds itself. A null element is not a string and throws at ToString().
        StringBuilder builder = new StringBuilder();

        for (int i = 0; i < values.Length; i++)
        {
            if (values[i] is string)
            {
                string str = (string)values[i];

                builder.Append(str);
            }
            else
            {
                builder.Append(values[i].ToString());
            }
        }

        return builder.ToString();
    }
        #endregion // 문자열 크기 관련 함수

    #region #### 자동 줄바꿈 함수들 ###

    public static string WordwrapStringAll(string str, float width, GetStringWidthCallback GetStringWidthCallback, int retryPos = 0)
    {
        // The decision to wrap on words can be turned off in two ways: by retryPos, or by the
        // current language.
        bool bUseAutoLineFeed = true;

        // 영어나 한글 등에서 함수가 길면 사용
        // 일본어 처럼 문장이 끝나는 단어가 어딧는지 판단하기 힘든 경우사용
        string[] splitedTexts = str.Split(' ');
        // Split always returns at least one piece, so this comes down to "piece count > retryPos".
        // With retryPos 2, "a b" splits into 2 pieces and falls back to character wrapping, while
        // the default of 0 always allows word wrapping.
        if (!(splitedTexts.Length > retryPos && splitedTexts.Length > 0))
        {
            bUseAutoLineFeed = false;
        }

        // Japanese and Chinese text is always wrapped by character, whatever its spaces.
        if (LocalizedText.GetLanguage().Equals("JPN") || 
            LocalizedText.GetLanguage().Equals("ZHO") || 
            LocalizedText.GetLanguage().Equals("CHI"))
        {
            bUseAutoLineFeed = false;
        }

        if (bUseAutoLineFeed == true)
        {
            return WordwrapString(str, width, GetStringWidthCallback);
        }

        return NoneWordwrapString(str, width, GetStringWidthCallback);
    }

    // 스트링 자동 줄 바꾸기 - 연속된 텍스트가 셀보다 크면, 편집시 버벅 거림이 발생됨
    private static string WordwrapString(string str, float width, GetStringWidthCallback GetStringWidthCallback)
    {        
        // Works in two passes. First the text is cut into tokens that end at a break character,
        // with each line feed as its own "\n" token. Then tokens are added to lineStr while the
        // measured width fits, and a new line starts when the next token would overflow.
        string resultStr = string.Empty;
        string lineStr = string.Empty;

        string checkStr = string.Empty;
        string remainStr = string.Empty;

        List<string> allSplicedStr = new List<string>();

        for (int i = 0; i < str.Length; i++)
        {
            // The break character stays at the end of its token, so "Hi, you" becomes "Hi," " "
            // and "you" plus its trailing space stays attached to the token before it.
            if (str[i].Equals('\t') || str[i].Equals(' ') || str[i].Equals(',') || str[i].Equals('.') || str[i].Equals('!') || str[i].Equals('?') || str[i].Equals(':'))
            {
                checkStr += str[i];
                allSplicedStr.Add(checkStr);
                checkStr = string.Empty;
            }
            else if (str[i].Equals('\n'))
            {
                // Any pending text is closed as its own token before the line feed, so the "\n"
                // token always stands alone.
                if (!string.IsNullOrEmpty(checkStr)== true)
                {
                    allSplicedStr.Add(checkStr);
                    checkStr = string.Empty;
                }
                allSplicedStr.Add("\n");
            }
            else
            {
                checkStr += str[i];
            }
        }

        if (!string.IsNullOrEmpty(checkStr) == true)
        {
            allSplicedStr.Add(checkStr);
        }

        for (int j = 0; j < allSplicedStr.Count; j++)
        {
            // An explicit line feed flushes the current line. The "\n" token itself is then
            // measured below but never added to lineStr.
            if (allSplicedStr[j].Equals("\n"))
            {
                resultStr = Concat(resultStr, lineStr, "\n");
                lineStr = string.Empty;
            }

            string testStr = Concat(lineStr, allSplicedStr[j]);

            float testWidth = GetStringWidthCallback(testStr);

            if (testWidth > width)
            {
                // Only tokens wider than half the line are split across lines; a narrower token
                // moves whole to the next line.
                float checkWidth = GetStringWidthCallback(allSplicedStr[j]);

                // 줄바뀜이 있고, 글자넓이가 Width/2 보다 클 경우만 체킹
                if (checkWidth > width * 0.5f)
                {
                    // Long-token case: characters are peeled off the end of line+token into cutStr
                    // until the rest fits. That rest is emitted as a line, and the peeled part is
                    // measured again in case it still overflows.
                    float lineWidth = GetStringWidthCallback(testStr);

                    string cutStr = string.Empty;

                    // Example with 1 unit per char and width 10: line "abc " plus token
                    // "defghijklm" is 14 wide. Peeling stops at "abc defghi" (10), which is
                    // emitted, and "jklm" (4) fits, so the loop ends.
                    while (testStr.Length > 0 && lineWidth > width)
                    {
                        cutStr = Concat(testStr[testStr.Length - 1], cutStr);

                        testStr = testStr.Remove(testStr.Length - 1, 1);

                        lineWidth = GetStringWidthCallback(testStr);

                        if (lineWidth <= width)
                        {
                            // Once a prefix fits, it is written out with a line feed. The peeled
                            // tail becomes the new candidate, and cutStr and lineStr are reset so
                            // that nothing is written twice.
                            resultStr = Concat(resultStr, testStr, "\n");
                            testStr = cutStr;
                            lineWidth = GetStringWidthCallback(testStr);
                            cutStr = string.Empty;
                            lineStr = string.Empty;
                        }
                    }

                    // Whatever survived peeling becomes the start of the next line, and later
                    // tokens are appended to it.
                    lineStr = testStr;
                }
                else
                {
                    // Short-token case: the current line is closed and the token begins the next
                    // line unchanged.
                    resultStr = Concat(resultStr, lineStr, "\n");
                    lineStr = allSplicedStr[j];
                }
            }
            else
            {
                // The token fits, so it joins the line, unless it is the "\n" token that was
                // already flushed above.
                if (!allSplicedStr[j].Equals("\n"))
                {
                    lineStr = Concat(lineStr, allSplicedStr[j]);
                }
            }
        }

        // The last line gets no trailing line feed.
        if (!string.IsNullOrEmpty(lineStr))
        {
            resultStr = Concat(resultStr, lineStr);
        }

        return resultStr;
    }

    private static string NoneWordwrapString(string str, float width, GetStringWidthCallback GetStringWidthCallback)
    {
        // Character wrapping for text without usable word breaks: characters are added to checkStr
        // one by one, and when the next one would overflow the width, checkStr is written out with
        // a line feed and the overflowing character starts the next line.
        string resultStr = string.Empty;
        
        string checkStr = string.Empty;
        string remainStr = string.Empty;

        for (int i = 0; i < str.Length; i++)
        {
            string testStr = Concat(checkStr, str[i]);
            // The width is measured with the new character included, so each emitted line fits the
            // width, unless a single character is already wider than the width.
            if (GetStringWidthCallback(testStr) > width)
            {
                if(resultStr.Length > 0)
                {
                    if (resultStr[resultStr.Length - 1].Equals('「') ||
                        resultStr[resultStr.Length - 1].Equals('(') ||
                        resultStr[resultStr.Length - 1].Equals('{') ||
                        resultStr[resultStr.Length - 1].Equals('[') ||
                        resultStr[resultStr.Length - 1].Equals('<') ||
                        resultStr[resultStr.Length - 1].Equals(' ') || resultStr[resultStr.Length - 1].Equals('\t'))
                    {
                        string prefix = checkStr[checkStr.Length - 1].ToString();
                        checkStr = checkStr.Remove(checkStr.Length - 1);

                        resultStr = resultStr = Concat(resultStr, checkStr, "\n");

                        checkStr = Concat(prefix, str[i]);
                    }
                    else
                    {
                        resultStr = resultStr = Concat(resultStr, checkStr, "\n");

                        checkStr = str[i].ToString();
                    }
                }
                else
                {
                    resultStr = resultStr = Concat(resultStr, checkStr, "\n");

                    checkStr = str[i].ToString();
                }
            }
            else
            {
                // A source line feed is copied through and restarts measuring from empty.
                if (str[i].Equals('\n'))
                {
                    resultStr = Concat(resultStr, checkStr, str[i]);
                    checkStr = string.Empty;
                }
                else
                {
                    checkStr = Concat(checkStr, str[i]);
                }
            }
        }

        if (!string.IsNullOrEmpty(checkStr))
        {
            resultStr = Concat(resultStr, checkStr);
        }

        if (!string.IsNullOrEmpty(remainStr))
        {
            resultStr = Concat(resultStr, remainStr);
        }
        
        return resultStr;
    }

    public static string CropString(SpriteText spriteText, string str)
    {
        // Japanese and Chinese text comes back unchanged, with no line breaks added.
        if (LocalizedText.GetLanguage().Equals("JPN") || LocalizedText.GetLanguage().Equals("ZHO") || LocalizedText.GetLanguage().Equals("CHI"))
        {
            return str;
        }

        // The SpriteText is used as a measuring surface. After each token its display line count
        // is compared with lineCount, and a rise means the token wrapped, so a '\n' is placed in
        // front of it in combineString.
        int lineCount = 1;
        spriteText.Text = string.Empty;

        string combineString = string.Empty;

        string temp1 = string.Empty;

        for (int i = 0; i < str.Length; i++)
        {
            temp1 += str[i];

            if (str[i] == ' ' || str[i] == ',' || str[i] == '.' || str[i] == '!' || str[i] == '?' || str[i] == ':' || str[i] == '\t')
            {
                spriteText.Text += temp1;

                // GetDisplayLineCount is read after the token is appended. When it is larger than
                // the lines already counted, the token is the first piece of a new display line.
                if (lineCount < spriteText.GetDisplayLineCount())
                {
                    // Text is set back to combineString after every token, so the next measurement
                    // begins from the text with its inserted breaks.
                    combineString = Concat(combineString, '\n', temp1);
                    lineCount++;
                }
                else
				{					
					combineString = Concat(combineString, temp1);
				}

                // Text 강제 호출로, 다음에 렉이 걸림.
                spriteText.Text = combineString;

                temp1 = string.Empty;
            }
            else if (str[i] == '\n')
            {
                spriteText.Text += temp1;
                // Here the token ends in the source '\n'. That character is dropped and a '\n' is
                // placed before the token instead, so the break moves in front of the text, and
                // the line counter is advanced to match.
                combineString = Concat(combineString, '\n', temp1.Substring(0, temp1.Length - 1));

                lineCount++;
                // Text 강제 호출로, 다음에 렉이 걸림.
                spriteText.Text = combineString;

                temp1 = string.Empty;
            }
        }

        // Characters after the last break character are appended without measuring, so the final
        // word may still overflow.
        combineString += temp1;

        // The SpriteText is left empty on return; callers must assign the returned string
        // themselves.
        spriteText.Text = string.Empty;

        return combineString;
    }

    public static string WordwrapStringLite(string str, float width, GetStringWidthCallback GetStringWidthCallback)
    {
        // Same selection as WordwrapStringAll, except that there is no retryPos and text with no
        // space goes straight to character wrapping.
        bool bUseAutoLineFeed = true;

        // 영어나 한글 등에서 함수가 길면 사용
        // 일본어 처럼 문장이 끝나는 단어가 어딧는지 판단하기 힘든 경우사용
        string[] splitedTexts = str.Split(' ');
        if (splitedTexts.Length  <= 1)
        {            
            bUseAutoLineFeed = false;
        }
        
        if (LocalizedText.GetLanguage().Equals(LanguageCode.SupportedLanguage.JAPANESE) ||
            LocalizedText.GetLanguage().Equals(LanguageCode.SupportedLanguage.CHINES_SIMPLE) ||
            LocalizedText.GetLanguage().Equals(LanguageCode.SupportedLanguage.CHINES_TRADITIONAL))
        {
            bUseAutoLineFeed = false;
        }

        if (bUseAutoLineFeed == true)
        {
            return WordWrapStringLite(str, width, GetStringWidthCallback);
        }

        return NoneWordWrapStringLite(str, width, GetStringWidthCallback);
    }

    private static string WordWrapStringLite(string str, float width, GetStringWidthCallback GetStringWidthCallback)
    {
        string resultStr = string.Empty;
        string lineStr = string.Empty;

        string checkStr = string.Empty;
        string remainStr = string.Empty;

        // Words come from a plain split on single spaces. Break characters other than space do not
        // split, and repeated spaces produce empty words.
        string[] allSplicedStr = str.Split(' ');

        for (int j = 0; j < allSplicedStr.Length; j++)
        {
            // The candidate is measured without the space that will join the words, so a line can
            // end up one space wider than measured.
            string testStr = Concat(lineStr, allSplicedStr[j]);

            float testWidth = GetStringWidthCallback(testStr);

            // When the word does not fit, the current line is closed and the word starts the next
            // one, however wide that word is.
            if (testWidth > width)
			{
				resultStr += lineStr + '\n';
				lineStr = allSplicedStr [j];
			} else {
					// A space is put back between words, since Split removed it.
					if (lineStr != null && lineStr != string.Empty)
					lineStr += ' ';
		            
		            lineStr += allSplicedStr[j];
			
            }
        }

        if (!string.IsNullOrEmpty(lineStr))
        {
            resultStr = Concat(resultStr, lineStr);
        }

        return resultStr;
    }

    private static string NoneWordWrapStringLite(string str, float width, GetStringWidthCallback GetStringWidthCallback)
    {
        // Character wrapping without any bracket handling: characters accumulate until the next
        // would overflow, then the line is written with a line feed. Source line feeds restart
        // measuring.
        string resultStr = string.Empty;

        string checkStr = string.Empty;
        string remainStr = string.Empty;

        for (int i = 0; i < str.Length; i++)
        {
            string testStr = Concat(checkStr, str[i]);
            if (GetStringWidthCallback(testStr) > width)
            {
                if (remainStr.Length > 0)
                {
                    if (remainStr[remainStr.Length - 1].Equals('「') ||
                        remainStr[remainStr.Length - 1].Equals('(') ||
                        remainStr[remainStr.Length - 1].Equals('{') ||
                        remainStr[remainStr.Length - 1].Equals('[') ||
                        remainStr[remainStr.Length - 1].Equals('<') ||
                        remainStr[remainStr.Length - 1].Equals(' ') || remainStr[remainStr.Length - 1].Equals('\t'))
                    {
                        string prefix = checkStr[checkStr.Length - 1].ToString();
                        checkStr = checkStr.Remove(checkStr.Length - 1);

                        resultStr = resultStr = Concat(resultStr, checkStr, "\n");

                        checkStr = Concat(prefix, str[i]);
                    }
                    else
                    {
                        resultStr = resultStr = Concat(resultStr, checkStr, "\n");

                        checkStr = str[i].ToString();
                    }
                }
                else
                {
                    resultStr = resultStr = Concat(resultStr, checkStr, "\n");

                    checkStr = str[i].ToString();
                }
            }
            else
            {
                if (str[i].Equals('\n'))
                {
                    resultStr = Concat(resultStr, checkStr, str[i]);
                    checkStr = string.Empty;
                }
                else
                {
                    checkStr = Concat(checkStr, str[i]);
                }
            }
        }

        if (!string.IsNullOrEmpty(checkStr))
        {
            resultStr = Concat(resultStr, checkStr);
        }

        if (!string.IsNullOrEmpty(remainStr))
        {
            resultStr = Concat(resultStr, remainStr);
        }

        return resultStr;
    }

    #endregion

    #region --------- Device information -------------

    public static string GetMemoryUsage()
    {
        // Formats as "used/total MB" with one decimal place. The total is Unity's
        // SystemInfo.systemMemorySize, which is given in megabytes.
        return string.Format("{0:F1}/{1:F1} MB", NativeBridgeInterface.GetInstance().GetMemUsage(), SystemInfo.systemMemorySize);
    }

    #endregion

    public static bool IsContainLocalizedLanguage(string _Orginal)
    {
        // One match anywhere is enough. ASCII letters and digits match none of the three classes,
        // so "abc123" gives false and "abc!" gives true. The jamo classes do not cover composed
        // Hangul syllables.
        if (Regex.IsMatch(_Orginal, @"[\0-/:-@[-`{-¿]")) // 특수문자
        {
            return true;
        }
        
        if (Regex.IsMatch(_Orginal, @"[ᄀ-ᇹㄱ-ㆎ]")) // 한글 자음
        {
            return true;
        }

        if (Regex.IsMatch(_Orginal, @"[ぁ-ゖァ-ヺ]")) // 일본어
        {
            return true;
        }

        return false;
    }

    #region ------- UI Screen Placement Relative ----------

    public static EZScreenPlacement GetUIScreenPlacement(string _objectName, bool _bIgnoreZ, EZScreenPlacement.HORIZONTAL_ALIGN _horizontal, EZScreenPlacement.VERTICAL_ALIGN _vertical)
    {
        // GameObject.Find only finds active objects and returns null otherwise, so the named
        // object must exist and be active, or this line throws. An existing placement is returned
        // without applying the alignment arguments.
        EZScreenPlacement placement = GameObject.Find(_objectName).GetComponent<EZScreenPlacement>();

        if (placement != null)
            return placement;

        // A newly added placement is bound to Game.guiCam, and the requested horizontal and
        // vertical alignments are set on it.
        placement = GameObject.Find(_objectName).AddComponent<EZScreenPlacement>();
        placement.ignoreZ = true;

        placement.SetCamera(Game.guiCam);
        placement.relativeTo.horizontal = _horizontal;
        placement.relativeTo.vertical = _vertical;

        return placement;
    }
    #endregion


    #region --------UITile 에 SpriteMesh_Managed 를 등록하기--------

    public static void RegisterSpriteToManager(SpriteManager spriteManager, GameObject obj, int drawLayerOffset)
    {
        // Only active children are collected, since the inactive flag is not passed. The manager's
        // SkinnedMeshRenderer must exist, because its materials are read for every candidate
        // sprite.
        SpriteRoot[] spritRoots = obj.GetComponentsInChildren<SpriteRoot>();

        SkinnedMeshRenderer manageTarget = spriteManager.gameObject.GetComponent<SkinnedMeshRenderer>();

        foreach (SpriteRoot sprite in spritRoots)
        {
            MeshRenderer meshRenderer = sprite.gameObject.GetComponent<MeshRenderer>();
            MeshFilter meshFilter = sprite.gameObject.GetComponent<MeshFilter>();

            if (meshRenderer == null)
            {
                continue;
            }

            if (sprite.Managed == false)
            {
                // Reading .material gives each renderer its own material instance, whose name gets
                // a suffix. So besides checking for the same reference, the code looks for the
                // manager's material names inside the sprite's material name, and a sprite
                // matching none of these is left alone.
                if (meshRenderer.material != manageTarget.sharedMaterial &&
                    meshRenderer.material.name.Contains(manageTarget.sharedMaterial.name) == false &&
                    meshRenderer.material.name.Contains(manageTarget.material.name) == false)
                {
                    continue;
                }

                // The sprite is moved by drawLayerOffset and marked Managed before it is handed to
                // the manager, so a later call skips it.
                sprite.drawLayer = sprite.drawLayer + drawLayerOffset;
                sprite.Managed = true;

                SpriteMesh_Managed spriteMeshManaged = spriteManager.AddSprite(sprite.gameObject);

                if (meshRenderer)
                {
                    // Once the manager draws the sprite, its own renderer and mesh are destroyed
                    // at once so that the sprite is not drawn twice.
                    UnityEngine.Object.DestroyImmediate(meshRenderer);
                }

                if (meshFilter)
                {
                    UnityEngine.Object.DestroyImmediate(meshFilter);
                }
            }
        }
    }
    public static void RegisterSpriteToManager(SpriteManager spriteManager, GameObject obj)
    {
        // Registers with no draw-layer offset.
        RegisterSpriteToManager(spriteManager, obj, 0);
    }

    #endregion // ------ UITile 에 SpriteMesh_Managed 를 등록하기 -------


    #region ---------- Loading Manager-------------

    public static string[] LoadText(string fileName)
    {
        // Returns null when the asset cannot be loaded. Otherwise it returns one entry per line,
        // with line terminators removed.
        TextAsset asset = (TextAsset)Game.contents.LoadExcepted("Texts/", fileName, typeof(TextAsset));
        if (asset == null) return null;

        List<string> textList = new List<string>();

        StringReader reader = new StringReader(asset.text);
        string text = null;

        while ((text = reader.ReadLine()) != null)
        {
            textList.Add(text);
        }

        // The asset is unloaded only after its text has been fully read into textList.
        Resources.UnloadAsset(asset);

        return textList.ToArray();
    }

	#endregion

    #region ---------- Date and Time -------------

    public static long ConvertDateTimeStringToUnixTime(string _dateTime)
    {
        DateTime dateTime;
        if (DateTime.TryParse(_dateTime, out dateTime))
        {
            // The parsed value and the epoch are subtracted as wall-clock ticks, so the result
            // counts seconds as if the parsed time were UTC. Convert.ToInt64 rounds fractional
            // seconds to the nearest whole, and unparseable input gives -1.
            DateTime basedMiliSecond = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            return Convert.ToInt64((dateTime - basedMiliSecond).TotalSeconds);
        }

        return -1;
    }

    public static DateTime ConvertUnixTimeToDateTime(long _unixTime)
    {
        // Builds the epoch as UTC, so the result is a UTC DateTime. For example, 86400 gives
        // midnight one day past the epoch.
        DateTime dateTime = new DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);
        dateTime = dateTime.AddSeconds(_unixTime);

        return dateTime;
    }

    public static int GetCurrentMonthDay(long _utcDateTiem)
    {
        DateTime dateTime1971 = new DateTime(1970, 1, 1, 0, 0, 0, 0);

        DateTime dateTime = dateTime1971.AddSeconds(_utcDateTiem);

        dateTime = dateTime.AddSeconds(32400f); //9시간

        // Returns the number of days in the month that holds the shifted time. A UTC time of 20:00
        // on a month's last day becomes 05:00 the next day after the shift, so the next month's
        // length is returned.
        return DateTime.DaysInMonth(dateTime.Year, dateTime.Month);
    }

    public static int GetCurrentDayRemainSec(long _utcDateTiem)
    {
        DateTime remainSedonds = ConvertUnixTimeToDateTime(_utcDateTiem);
        // The end of the UTC day is built as 23:59:59 plus one second, which is the next midnight.
        // At 23:00:00 UTC the result is 3600, and at exactly midnight it is 86400.
        DateTime dayEnd = new DateTime ( remainSedonds.Year, remainSedonds.Month, remainSedonds.Day, 23, 59, 59,0);
        dayEnd = dayEnd.AddSeconds(1f);

        return Convert.ToInt32(Math.Floor((dayEnd - remainSedonds).TotalSeconds));
    }

    public static long GetHeartRecoveryEndTimeUTCTime()
    {
        // The remaining seconds until the next midnight on the local-server clock are added to
        // TWNetwork.LocalServerTimeWithTimeZone, so the result is that midnight on the same scale
        // as that value.
        DateTime baseTime = TWNetwork.LocalServerDateTimeWithTimeZone;

        DateTime dayEnd = new DateTime(baseTime.Year, baseTime.Month, baseTime.Day, 23, 59, 59, 0);
        dayEnd = dayEnd.AddSeconds(1f);

        return Convert.ToInt64((dayEnd - baseTime).TotalSeconds + TWNetwork.LocalServerTimeWithTimeZone);
    }
    
    /// <summary>
    /// 하트 회복, 영업 종료 시간 얻기
    /// </summary> 
    public static long GetOperateEndTimeUTCTime()
    {
        DateTime currentDatetime = TWNetwork.LocalServerDateTimeWithTimeZone;
        DateTime dayEnd = new DateTime(currentDatetime.Year, currentDatetime.Month, currentDatetime.Day, 23, 59, 59, 0);
        dayEnd = dayEnd.AddSeconds(1f);

        // This is the moment six hours (21600 seconds) after now on the local-server clock.
        DateTime dayEnd2 = TWNetwork.LocalServerDateTimeWithTimeZone.AddSeconds(21600f);

        // The earlier of the next midnight and now plus six hours is returned. At 20:00 that is
        // midnight (4 hours ahead), and at 10:00 it is 16:00 (6 hours ahead), expressed on the
        // scale of LocalServerTimeWithTimeZone.
        if ( dayEnd < dayEnd2 )
        {
            return (long)(dayEnd - currentDatetime).TotalSeconds + TWNetwork.LocalServerTimeWithTimeZone;
        }
        else
        {
            return (long)(dayEnd2 - currentDatetime).TotalSeconds + TWNetwork.LocalServerTimeWithTimeZone;
        }

    }

    /// <summary>
    /// 절대시간 정보를 지역화된 상대시간 정보 문자열로 얻기
    /// </summary>
	public static string GetTimeString(long _timeSecond, bool showTimer = false)
	{
	    TimeSpan t = TimeSpan.FromSeconds(_timeSecond); //24init
	   
		// Days
        if (t.TotalDays >= 1)
        {
            // Convert.ToInt32 rounds to the nearest whole, with halves going to the even number.
            // So 1.6 days shows as 2 days and 2.5 days as 2 days.
            return LocalizedText.GetText("Common_Days", Convert.ToInt32(t.TotalDays));
        }
        else
        {
            if (showTimer)
            {
                // Under a day with showTimer, the result is HH:MM:SS behind a color tag: white
                // from 600 seconds up, and red below. 3725 seconds gives "[#ffffff]01:02:05".
                return string.Format("{0}{1:00}:{2:00}:{3:00}", _timeSecond >= 600 ? "[#ffffff]" : "[#f00000]", t.Hours, t.Minutes, t.Seconds);
            }
            else
            {
                if (t.TotalHours >= 1)
                {
                    // The hours are rounded, not truncated: 5400 seconds (1.5 hours) shows as 2
                    // hours.
                    return LocalizedText.GetText("Common_Hours", Convert.ToInt32(t.TotalHours));
                }
                else if (t.TotalMinutes >= 1)
                {
                    return LocalizedText.GetText("Common_Minute", Convert.ToInt32(t.TotalMinutes));
                }
                else
                {
                    // Anything under a minute, including 0, shows as one minute.
                    return LocalizedText.GetText("Common_Minute", "1");
                }
            }
        }
	}

    /// <summary>
    /// The user level table of the game data (Game.wtRSC), one row a level from level 1; empty before
    /// the data is loaded.
    /// </summary>
    public static List<GarsaTo.UserLevel> UserLevelTable
    {
        get
        {
            GarsaTo.UserLevelProtocol table = ActiveSkillSys.GetProtocol<GarsaTo.UserLevelProtocol>();
            if (table == null || table.__n4bf5122f344554c53bde2ebb == null)
            {
                // A fresh empty list is returned here, so adding to it changes nothing. In the
                // other case the table's own list is returned, and changes to that list change the
                // table.
                return new List<GarsaTo.UserLevel>();
            }
            return table.__n4bf5122f344554c53bde2ebb;
        }
    }

    /// <summary>
    /// The user level reached with this total exp: 1, plus one for each later row whose exp it
    /// reaches.
    /// </summary>
    public static int GetLevelFromExperience(int exp)
    {
        List<GarsaTo.UserLevel> levels = UserLevelTable;
        int level = 1;
        // Row 0 is level 1 and is skipped. The loop does not break, so the last row whose exp is
        // reached wins. With thresholds 0, 100, 250 and exp 120, the result is level 2, and an
        // empty table gives 1.
        for (int i = 1; i < levels.Count; i++)
        {
            if (exp >= levels[i].exp)
            {
                level = i + 1;
            }
        }
        return level;
    }

    /// <summary>
    /// The total exp at which this user level is reached; 0 for level 1 or a level past the table.
    /// </summary>
    public static int GetFriendsExp(int level)
    {
        List<GarsaTo.UserLevel> levels = UserLevelTable;
        // Levels are 1-based, so level n reads row n-1. Levels below 1 or above the row count give
        // 0.
        if (level < 1 || level > levels.Count)
        {
            return 0;
        }
        return levels[level - 1].exp;
    }

    public static long GetDayRemain(long _timeSecond)
    {
        TimeSpan t = TimeSpan.FromSeconds(_timeSecond); //24init
        // Whole days are truncated: 172799 seconds gives 1.
        return (long)(t.TotalDays);
    }

    #endregion

	#region ---------- RayCast Util  -------------
	/// <summary>
	/// Shared output buffer for GetRaycastTargetWithMaskOffset. It is overwritten on every call.
	/// </summary>
	private static RaycastHit raycastHit;

    public static GameObject GetRaycastTargetWithMask(Ray ray, string targetTag, LayerMask layerMask)
    {
        // All hits are searched, at any distance, within layerMask. The result is null when no hit
        // carries targetTag.
        RaycastHit[] hits = Physics.RaycastAll(ray, Mathf.Infinity, layerMask);
        int i = 0;
        GameObject target = null;
        if (hits.Length > 0)
        {
            for (i = 0; i < hits.Length; i++)
            {
                RaycastHit hit = hits[i];
                GameObject findObj = hit.collider.gameObject;

                if (findObj.CompareTag(targetTag))
                {
                    if (target == null)
                    {
                        target = findObj;
                    }
                    else
                    {
                        // Both distances are measured to the current hit's point, from each
                        // object's transform position. The kept object is the one whose pivot lies
                        // nearer that point, which need not be the one nearest the ray origin, and
                        // a tie goes to the newer hit.
                        target = (Vector3.Distance(target.transform.position, hit.point) < Vector3.Distance(findObj.transform.position, hit.point)) ? target : findObj;
                    }
                }
            }
        }

        return target;
    }

    public static GameObject GetRaycastTarget(Ray ray, string targetTag)
    {
        // Same selection as GetRaycastTargetWithMask, but across all layers.
        RaycastHit[] hits = Physics.RaycastAll(ray);
        int i = 0;
        GameObject target = null;
        if (hits.Length > 0)
        {
            for (i = 0; i < hits.Length; i++)
            {
                RaycastHit hit = hits[i];
                GameObject findObj = hit.collider.gameObject;

                if (findObj.CompareTag(targetTag))
                {
                    if (target == null)
                    {
                        target = findObj;
                    }
                    else
                    {
                        target = (Vector3.Distance(target.transform.position, hit.point) < Vector3.Distance(findObj.transform.position, hit.point)) ? target : findObj;
                    }
                }
            }
        }

        return target;
    }

    public static Vector3 GetRaycastTargetWithMaskOffset(Ray ray, string maskName)
    {
        // Only the single layer named maskName is tested. A miss returns Vector3.zero, which
        // cannot be told apart from a real hit at the origin.
        if (Physics.Raycast(ray, out raycastHit, Mathf.Infinity, 1 << LayerMask.NameToLayer(maskName)))
        {
            return raycastHit.point;
        }

        return Vector3.zero;
    }

	#endregion

	#region -------- utility ------- 
	// parent 설정 ( child가 reset transform을 요구형태여야 함)
	public static void AbsoultelyLink(GameObject _parent, GameObject _child)
	{
        // Assigning transform.parent keeps the child's world position, rotation and scale, and
        // adjusts its local values to match, so callers reset them afterwards when they need them.
        _child.transform.parent = _parent.transform;
	}
	#endregion

    public static string ToConvertHundredNumber(int value)
    {
        // 3자리에 맞추자
        // 나머지를 버려서 (자기것만 남기면, index 가 나옴)
        int hundredDigit = value / 100; // 첫째 자릿수 숫자(100의 자릿수)
        int tenDigit = (value % 100) / 10; // 둘째 자릿수 숫자

        // The ones digit is what remains after hundreds and tens are taken off. 7 gives "007" and
        // 42 gives "042", while values from 1000 up keep all their leading digits, so 1234 gives
        // "1234".
        int oneDigit = value - ((hundredDigit * 100) + (tenDigit * 10));

        string digitNumberIndex = Convert.ToString(hundredDigit) + Convert.ToString(tenDigit) + Convert.ToString(oneDigit);

        return digitNumberIndex;
    }

    public static string ToConvertThousandNumber(int value)
    {
        // 4자리에 맞추자
        // 나머지를 버려서 (자기것만 남기면, index 가 나옴)
        int thousandDigit = value / 1000; //첫째 자릿수 숫자(천의 자릿수)
        int hundredDigit = (value % 1000) / 100; // 백의 자릿수
        int tenDigit = (value % 100) / 10; // 십의자릿수
        
        // Same scheme with four places: 58 gives "0058" and 305 gives "0305".
        int oneDigit = value - (thousandDigit * 1000 + (hundredDigit * 100) + (tenDigit * 10));

        string digitNumberIndex = Convert.ToString(thousandDigit) + Convert.ToString(hundredDigit) + Convert.ToString(tenDigit) + Convert.ToString(oneDigit);

        return digitNumberIndex;
    }

    #region -------- Particle Utility -------

    // 하위 파티클들 Start
    public static void StartParticle(GameObject _effect)
    {
        // Only particle systems on active children are collected.
        ParticleSystem[] particles = _effect.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem particle in particles)
        {
            // These settings are written to each system and stay after the call. A zero start
            // delay becomes 0.01 seconds.
            particle.loop = false;
            if(particle.startDelay == 0)
            {
                particle.startDelay = 0.01f;
            }

            // Stop and Clear remove particles still alive, so Play starts each system from empty.
            particle.Stop();
            particle.Clear();
            particle.Play();
        }
    }

    // 하위 파티클들 Clear
    public static void ClearParticle(GameObject _effect)
    {
        // This stops each system and removes its live particles without playing it again.
        ParticleSystem[] particles = _effect.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem particle in particles)
        {
            particle.Stop();
            particle.Clear();
        }
    }

    // 하위 파티클들 Start ( 적 단위 일 경우 Blue, 아군 일 경우 Red로 변경)
    public static void StarttParticleWithCheckEnemyOrFriendly(GameObject _effect, bool _bEnemy)
    {
        ParticleSystem[] particles = _effect.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem particle in particles)
        {
            if (_bEnemy == true)
            {
                // The start color is overwritten on every child system and stays set for later
                // plays.
                particle.startColor = new Color32(0,0x37, 0xff, 0xff);
            }
            else
            {
                particle.startColor = new Color32(0xff, 0, 0, 0xff);
            }

            particle.loop = false;
            if (particle.startDelay == 0)
            {
                particle.startDelay = 0.01f;
            }

            particle.Stop();
            particle.Clear();
            particle.Play();
        }
    }

    // 하위 파티클들 Stop
    public static void StopParticle(GameObject _effect)
    {
        // Does exactly what ClearParticle does.
        ParticleSystem[] particles = _effect.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem particle in particles)
        {
            particle.Stop();
            particle.Clear();
        }
    }
    #endregion // Particle Utility


    #region ------- Animation Utility ------
    public static void PlayAnimation(GameObject _effect)
    {
        // Mesh renderers are enabled on inactive children too, because true is passed.
        MeshRenderer[] meshRenderers = _effect.GetComponentsInChildren<MeshRenderer>(true);
        foreach (MeshRenderer meshRenderer in meshRenderers)
        {
            meshRenderer.enabled = true;
        }

        // Only the root's Animation is used, so the root must have one or the next line throws.
        // Stop then Play restarts its default clip from the beginning.
        Animation animation = _effect.GetComponent<Animation>();
        animation.Stop();

        animation.Play();
    }

    public static void StopAnimation(GameObject _effect)
    {
        // Renderers on inactive children are disabled, but only animations on active children are
        // stopped.
        MeshRenderer[] meshRenderers = _effect.GetComponentsInChildren<MeshRenderer>(true);
        foreach (MeshRenderer meshRenderer in meshRenderers)
        {
            meshRenderer.enabled = false;
        }

        Animation[] animations = _effect.GetComponentsInChildren<Animation>();
        foreach (Animation animation in animations)
        {
            animation.Stop();
        }
    }

    public static void PlayAnimationOnce(GameObject _effect)
    {
        // Mesh renderers are enabled including inactive children, and particle systems are set not
        // to loop and are restarted from empty.
        MeshRenderer[] meshRenderers = _effect.GetComponentsInChildren<MeshRenderer>(true);
        foreach (MeshRenderer meshRenderer in meshRenderers)
        {
            meshRenderer.enabled = true;
        }

        ParticleSystem[] particles = _effect.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem particle in particles)
        {
            particle.loop = false;
            particle.Stop();
            particle.Clear();
            particle.Play();
        }

        Animation[] animations = _effect.GetComponentsInChildren<Animation>();
        foreach (Animation animation in animations)
        {
            // Objects that carry a BattleEffectHandler are skipped entirely and keep whatever wrap
            // mode and state they have.
            if (animation.gameObject.GetComponent<BattleEffectHandler>() != null)
                continue;

            // The wrap mode and the event below are set on the clip asset, so they apply to every
            // Animation that plays this clip.
            animation.clip.wrapMode = WrapMode.Once;

            if (animation.gameObject.GetComponent<AniEvent>() != null)
            {
                // The hide event is added at the clip's end only when AniEvent reports it is not
                // already there, which keeps repeated calls from stacking copies.
                bool animationEvent = animation.gameObject.GetComponent<AniEvent>().AnimationEventAdded("Hide_AllChildrenSpritesAndTextSprites_AnimationEvent");
                if (animationEvent == false)
                {
                    AnimationEvent clipEvent = new AnimationEvent();
                    clipEvent.functionName = "Hide_AllChildrenSpritesAndTextSprites_AnimationEvent";
                    clipEvent.time = animation.clip.length;

                    animation.clip.AddEvent(clipEvent);
                }
            }

            animation.Play();
        }
    }

    public static void PlayAnimationLoop(GameObject _effect)
    {
        // Unlike PlayAnimationOnce, only mesh renderers on active children are enabled here.
        MeshRenderer[] meshRenderers = _effect.GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer meshRenderer in meshRenderers)
        {
            meshRenderer.enabled = true;
        }

        ParticleSystem[] particles = _effect.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem particle in particles)
        {
            particle.loop = true;
            particle.Stop();
            particle.Clear();
            particle.Play();
        }

        Animation[] animations = _effect.GetComponentsInChildren<Animation>();
        foreach (Animation animation in animations)
        {
            if (animation.gameObject.GetComponent<BattleEffectHandler>() != null)
                continue;

            // The clip is switched to Loop and gets the same end-of-clip hide event as in
            // PlayAnimationOnce.
            animation.clip.wrapMode = WrapMode.Loop;

            if (animation.gameObject.GetComponent<AniEvent>() != null)
            {
                bool animationEvent = animation.gameObject.GetComponent<AniEvent>().AnimationEventAdded("Hide_AllChildrenSpritesAndTextSprites_AnimationEvent");
                if (animationEvent == false)
                {
                    AnimationEvent clipEvent = new AnimationEvent();
                    clipEvent.functionName = "Hide_AllChildrenSpritesAndTextSprites_AnimationEvent";
                    clipEvent.time = animation.clip.length;

                    animation.clip.AddEvent(clipEvent);
                }
            }

            animation.Play();
        }
    }

    public static void PlayAnimationOnceWithRandomAnimationName(GameObject _effect, bool _bLoop = false , int _iLastSwingCount = 0)
    {
        // Skinned, mesh and trail renderers on active children are all enabled, and particles are
        // restarted once without looping.
        SkinnedMeshRenderer[] skinnedMeshRenderers = _effect.GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach (SkinnedMeshRenderer skinnedMeshRenderer in skinnedMeshRenderers)
        {
            skinnedMeshRenderer.enabled = true;
        }

        MeshRenderer[] meshRenderers = _effect.GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer meshRenderer in meshRenderers)
        {
            meshRenderer.enabled = true;
        }

        TrailRenderer[] trailRenderers = _effect.GetComponentsInChildren<TrailRenderer>();
        foreach (TrailRenderer trailRenderer in trailRenderers)
        {
            trailRenderer.enabled = true;
        }

        ParticleSystem[] particles = _effect.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem particle in particles)
        {
            particle.loop = false;
            particle.Stop();
            particle.Clear();
            particle.Play();
        }

        //_bLoop = true ,Swing Animation에서 이펙트의 파일명이 같은 애들만 겹쳐지는 현상이 발생되었다.
        //혹시 모를 영향을 피하기 위해 파라미터를 하나 추가해서 진행
        if (_bLoop)
        {
            Animation[] animations = _effect.GetComponentsInChildren<Animation>();
            int last = 0;
            foreach (Animation animation in animations)
            {

                // The last character of the default clip's name is replaced with _iLastSwingCount
                // + 1, so "Swing1" with a count of 2 plays "Swing3". A clip with that name must
                // exist on the Animation for anything to play.
                last = animation.clip.name.Length - 1;
                _sb.Length = 0;
                // _sb is cleared above because it is shared by every call.
                _sb.AppendFormat(PairFormat, animation.clip.name.Substring(0, last), (_iLastSwingCount + 1).ToString());
                animation.Play(_sb.ToString());
            }
        }
        else
        {
            // Without _bLoop, each Animation plays its default clip.
            Animation[] animations = _effect.GetComponentsInChildren<Animation>();
            foreach (Animation animation in animations)
            {
                animation.Play();
            }
        }
    }

    /// <summary>
    /// Reused buffer for building clip names. Every user resets Length to 0 before writing.
    /// </summary>
    private static StringBuilder _sb = new StringBuilder();

    public static void HideAnimation(GameObject _effect)
    {
        // Hides everything PlayAnimationOnceWithRandomAnimationName shows: skinned, mesh and trail
        // renderers, plus stopping particles and animations, all on active children only.
        SkinnedMeshRenderer[] skinnedMeshRenderers = _effect.GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach (SkinnedMeshRenderer skinnedMeshRenderer in skinnedMeshRenderers)
        {
            skinnedMeshRenderer.enabled = false;
        }

        MeshRenderer[] meshRenderers = _effect.GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer meshRenderer in meshRenderers)
        {
            meshRenderer.enabled = false;
        }

        TrailRenderer[] trailRenderers = _effect.GetComponentsInChildren<TrailRenderer>();
        foreach (TrailRenderer trailRenderer in trailRenderers)
        {
            trailRenderer.enabled = false;
        }

        ParticleSystem[] particles = _effect.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem particle in particles)
        {
            particle.Stop();
            particle.Clear();
        }

        Animation[] animations = _effect.GetComponentsInChildren<Animation>();
        foreach (Animation animation in animations)
        {
            animation.Stop();
        }
    }

    public static void NotHideAnimation(GameObject _effect)
    {
            // Only mesh renderers are disabled here. Skinned and trail renderers keep their state,
            // while particles and animations are stopped as in HideAnimation.
            MeshRenderer[] meshRenderers = _effect.GetComponentsInChildren<MeshRenderer>();
            foreach (MeshRenderer meshRenderer in meshRenderers)
            {
                meshRenderer.enabled = false;
            }

        ParticleSystem[] particles = _effect.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem particle in particles)
        {
            particle.Stop();
            particle.Clear();
        }

        Animation[] animations = _effect.GetComponentsInChildren<Animation>();
        foreach (Animation animation in animations)
        {
            animation.Stop();
        }
    }
    #endregion

    #region ------ Sprite Util -------

    public static void HideSpriteText(GameObject _effect, bool isHide)
    {
        // Covers sprites and texts on active children only.
        SpriteRoot[] spriteRoots = _effect.GetComponentsInChildren<SpriteRoot>();
        foreach (SpriteRoot spriteRoot in spriteRoots)
        {
            spriteRoot.Hide(isHide);
        }

        SpriteText[] spriteTexts = _effect.GetComponentsInChildren<SpriteText>();
        foreach (SpriteText text in spriteTexts)
        {
            text.Hide(isHide);
        }
    }

    #endregion // ------- Sprite Util ------


    public static void RemoveChildSprite(UIListItemContainer container, GameObject obj)
    {
        // Each sprite and text under obj is removed from the container one object at a time.
        SpriteRoot[] spriteRoots = obj.GetComponentsInChildren<SpriteRoot>();
        foreach (SpriteRoot spriteRoot in spriteRoots)
        {
            container.RemoveChild(spriteRoot.gameObject);
        }

        SpriteText[] spriteTexts = obj.GetComponentsInChildren<SpriteText>();
        foreach (SpriteText text in spriteTexts)
        {
            container.RemoveChild(text.gameObject);
        }
    }

    // Color To String
    public static string ColorToString (Color _value)
    {
        // Each channel is scaled to 0–255 and truncated, so 0.5 gives 127 ("7F"). The result is a
        // bracketed "[#RRGGBBAA]" tag of the same kind GetTimeString uses.
        byte red = (byte)(_value.r * 255);
        byte green = (byte)(_value.g * 255);
        byte blue = (byte)(_value.b * 255);
        byte alpha = (byte)(_value.a * 255);

        return string.Format("[#{0:X2}{1:X2}{2:X2}{3:X2}]", red, green, blue, alpha);
    }

    public static Bounds GetLocalBound(TextMesh textMesh, string _value)
    {           
        return textMesh.renderer.bounds; 
    }

    public static float GetTextMeshValue(TextMesh textMesh, string _value = "")
    {
        // An empty _value measures the current text. Otherwise the text is swapped in for
        // measuring and the old text is put back.
        string oldText = textMesh.text; 
        float width = 0;

        if (_value != string.Empty)
        {
            textMesh.text = _value;
        }

        foreach (char c in textMesh.text)
        {
            CharacterInfo ci;
            // Characters the font cannot report at this size and style add no width. With dynamic
            // fonts, glyphs must have been requested first for GetCharacterInfo to find them.
            if (textMesh.font.GetCharacterInfo(c, out ci, textMesh.fontSize, textMesh.fontStyle))
            {
                width += ci.width;
            }
        }

        if (_value != string.Empty)
        {
            textMesh.text = oldText;
        }

        // The summed glyph widths are scaled by characterSize and 0.1 to give the returned width.
        return width * textMesh.characterSize * 0.1f;    
    }

    public static string CropString(TextMesh textMesh, float fWidth)
    {
        string combineString = string.Empty;
        string temp1 = string.Empty;
        float thresholdWidth = 0f;

        if (textMesh == null)
        {
            return null;            
        }
        
        // Characters are counted up to and including the one that pushes the width past fWidth,
        // and the break comes after it, so a line can run over by one glyph. Characters the font
        // cannot report are dropped from the output.
        foreach (char c in textMesh.text)
        {
            CharacterInfo ci;
            if (textMesh.font.GetCharacterInfo(c, out ci, textMesh.fontSize, textMesh.fontStyle))
            {
                thresholdWidth += ci.width;
                
                temp1 += c;

                // Example with glyphs 4 wide and fWidth 10: "abcdef" reaches 12 at "c" and again
                // at "f", giving "abc\ndef\n".
                if (thresholdWidth > fWidth)
                {
                    temp1 += "\n";

                    combineString += temp1;

                    temp1 = string.Empty;
                    thresholdWidth = 0;
                }                
            }
        }

        combineString = combineString + temp1;

        return combineString;
    }



    #region ------ Hex <-> Color util ---------
    // Color32 to Hex string
    public static string ColorToString(Color32 _value)
    {
        // Gives bare "RRGGBB" with no alpha, '#' or brackets. Color32(0, 0x37, 0xff, 0xff) gives
        // "0037FF".
        string hexRedColor = _value.r.ToString("X2");
        string hexGreenColor = _value.g.ToString("X2");
        string hexBlueColor = _value.b.ToString("X2");
        return hexRedColor + hexGreenColor + hexBlueColor;
    }

    // convert string 2 color
    public static Color StringToColor(string _string)
    {
        // The first six characters are read as RRGGBB with no prefix, and alpha is always opaque.
        // Input shorter than six characters throws ArgumentOutOfRangeException, and a non-hex
        // digit throws FormatException.
        int r = Int32.Parse(_string.Substring(0,2), System.Globalization.NumberStyles.HexNumber);
        int g = Int32.Parse(_string.Substring(2,2), System.Globalization.NumberStyles.HexNumber);
        int b = Int32.Parse(_string.Substring(4,2), System.Globalization.NumberStyles.HexNumber);

       
        return new Color32((byte)r,(byte)g, (byte)b, 0xff); 
    }

    /// <summary>
    /// Converts a string in the format 0xRRGGBB or 0xRRGGBBAA to a Color
    /// </summary>
    public static Color StringToColorFromAlphaHex(string _string)
    {
        // The first two characters, the "0x" prefix, are skipped without being checked.
        float r = (int)(Int32.Parse(_string.Substring(2,2), System.Globalization.NumberStyles.HexNumber)) / 255.0f;
        float g = (int)(Int32.Parse(_string.Substring(4,2), System.Globalization.NumberStyles.HexNumber)) / 255.0f;
        float b = (int)(Int32.Parse(_string.Substring(6,2), System.Globalization.NumberStyles.HexNumber)) / 255.0f;
        float a = 1.0f;

        // Alpha is read only when the string has ten characters or more, as in "0xRRGGBBAA".
        // "0xFF000080" gives an alpha of 128/255, about 0.5.
        if (_string.Length > 9)
        {
            a = (int)(Int32.Parse(_string.Substring(8,2), System.Globalization.NumberStyles.HexNumber)) / 255.0f;
        }


        return new Color((float)r,(float)g, (float)b, a); 
    }
    #endregion

    #region ---- SpriteMesh : Layer Utility -------
    // Object Instantiate
    public static GameObject InstantiateGameObject(string objectFilePath)
    {
        UnityEngine.Object obj = Game.contents.Load(objectFilePath, typeof(GameObject));
        GameObject amiObject = (GameObject)GameObject.Instantiate(obj);
        // Instantiate names the copy with a "(Clone)" suffix, so the prefab's own name is put back
        // here. A failed load makes Instantiate throw.
        amiObject.name = obj.name;

        return amiObject;
    }

    // SpriteRoot layer 변경하기
    public static void SetSpriteLayer(GameObject textLayerObject, int nLayer)
    {
        // Only objects that carry a SpriteRoot or SpriteText change layer; other children keep
        // theirs. Inactive children are not included.
        SpriteRoot[] spriteRoots = textLayerObject.GetComponentsInChildren<SpriteRoot>();

        foreach (SpriteRoot spriteRoot in spriteRoots)
        {
            spriteRoot.gameObject.layer = nLayer;
        }

        SpriteText[] spriteTexts = textLayerObject.GetComponentsInChildren<SpriteText>();

        foreach (SpriteText spriteText in spriteTexts)
        {
            spriteText.gameObject.layer = nLayer;
        }
    }


    public static void PlayAnimationFor2H(GameObject obj)
    {
        // Includes inactive children and plays each default clip without changing the wrap mode.
        Animation[] anims = obj.GetComponentsInChildren<Animation>(true);

        foreach (Animation anim in anims)
        {
            anim.Play();
        }
    }


    #endregion


    public static void StartParticleFor2H(GameObject _effect)
    {
        // Includes inactive children and plays the systems without stopping or clearing them
        // first.
        ParticleSystem[] particles = _effect.GetComponentsInChildren<ParticleSystem>(true);
        foreach (ParticleSystem particle in particles)
        {
            particle.Play();
        }
    }

    public static void RunUIAnimationFor2H(GameObject obj)
    {
        AutoSpriteBase[] anims = obj.GetComponentsInChildren<AutoSpriteBase>();

        foreach (AutoSpriteBase anim in anims)
        {
            if (anim.animations.Length > 0)
            {
                // The first animation of each sprite is changed permanently before being played
                // from index 0. Sprites with no animations are skipped.
                anim.animations[0].loopCycles = -1;
                anim.animations[0].onAnimEnd = UVAnimation.ANIM_END_ACTION.Hide;
                anim.PlayAnim(0);
            }
        }
    }

    public static void StopUIAnimation(GameObject obj)
    {
        // Stops only sprites that have at least one animation.
        AutoSpriteBase[] anims = obj.GetComponentsInChildren<AutoSpriteBase>();

        foreach (AutoSpriteBase anim in anims)
        {
            if (anim.animations.Length > 0)
            {
                anim.StopAnim();
            }
        }
    }

    public static void CountMeshObjects()
    {
        GameObject[] GameObjects = (GameObject[])GameObject.FindObjectsOfType(typeof(GameObject));
        int count = 0;

        foreach (GameObject GameObject in GameObjects)
        {
            MeshFilter filter = GameObject.GetComponent<MeshFilter>();

            if (filter)
            {
                if (filter.mesh != null)
                {                    
                    count++;
                }
            }
        }
    }

    public static void CountMeshObjects(GameObject[] objs)
    {        
        int count = 0;

        foreach (GameObject GameObject in objs)
        {
            MeshFilter filter = GameObject.GetComponent<MeshFilter>();

            if (filter)
            {
                if (filter.mesh != null)
                {
                    count++;
                }
            }
        }
    }

    public static float RoundDecimal(float D, int dgt)
    {
        // This floors rather than rounds: 3.789 with 2 digits gives 3.78, and -1.234 with 1 digit
        // gives -1.3.
        float decimalpoint = Mathf.Pow(10, (float)dgt);
        float result = Mathf.Floor(D * decimalpoint) / decimalpoint;
        
        return result;
    }	

    public static void Unclip(GameObject obj)
    {
        // Inactive children are included, since true is passed.
        SpriteRoot[] sprites = obj.GetComponentsInChildren<SpriteRoot>(true);
        foreach (SpriteRoot sprite in sprites)
        {
            sprite.Unclip();
        }
        SpriteText[] texts = obj.GetComponentsInChildren<SpriteText>(true);
        foreach (SpriteText text in texts)
        {
            text.Unclip();
        }
    }

    public static void HideAllChildren(GameObject obj)
    {
        // Hides sprites and texts, inactive children included, with no way to show them again
        // here.
        SpriteRoot[] sprites = obj.GetComponentsInChildren<SpriteRoot>(true);
        foreach (SpriteRoot sprite in sprites)
        {
            sprite.Hide(true);
        }
        SpriteText[] texts = obj.GetComponentsInChildren<SpriteText>(true);
        foreach (SpriteText text in texts)
        {
            text.Hide(true);
        }
    }

    #region -------- UI SpriteManager utility -------
    // 신규 스프라이트 메니저 매뉴얼 참조 
    public static POINTER_INFO GetPointerInfo(POINTER_INFO.INPUT_EVENT _inputEvent = POINTER_INFO.INPUT_EVENT.TAP,  IUIObject _tartObj = null)
    {
        // Only the event and the target are set; every other field keeps its default value.
        POINTER_INFO ptInfo = new POINTER_INFO();

        ptInfo.evt = _inputEvent;
        ptInfo.targetObj = _tartObj;

        return ptInfo;
    }
    #endregion

    #region ------ Find Helper ----------

    public static T GetChild<T>(GameObject obj, string _ObjectName) where T : Component
    {
        // A null obj gives null without throwing.
        if (obj == null)
        {
            return null;
        }
        return GetChild<T>(obj.transform, _ObjectName);
    }

    public static T GetChild<T>(Transform trans, string _ObjectName) where T : Component
    {
        if (trans == null)
        {
            return null;
        }

        // Transform.Find takes a name or a "a/b" path below trans. It does not search the whole
        // hierarchy.
        Transform findObj = trans.Find(_ObjectName);

        if (findObj == null)
        {
            return null;
        }

        T component = findObj.GetComponent<T>();

        // Returning a real null instead of the component that Unity reports as equal to null means
        // that plain null checks by callers also see null.
        if (component == null)
        {
            return null;
        }

        return component;
    }
    #endregion // Find Helper


    #region Localize Text
    public static void SetLocalize(Transform trans, string objName, string msgToken, params object[] args)
    {
        // A missing child or a child without a SpriteText is silently ignored.
        SpriteText target = GetChild<SpriteText>(trans, objName);
        if (target == null)
        {
            return;
        }
        SetLocalize(target, msgToken, args);
    }

    public static void SetLocalize(SpriteText target, string msgToken, params object[] args)
    {
        if (target == null)
        {
            return;
        }

        // The text is cleared here, but the lookup below still runs and its result is what ends up
        // in Text.
        if (string.IsNullOrEmpty(msgToken) == true)
        {
            target.Text = string.Empty;
        }

        // The key is stored on the SpriteText before lookup, even when it is empty.
        target.localizedTextKey = msgToken;
        string msg = string.Empty;

        // With no args the plain lookup is used, so format placeholders stay as they are.
        if(args.Length > 0)
        {
            msg = LocalizedText.GetText(msgToken, args);
        }
        else
        {
            msg = LocalizedText.GetText(msgToken);
        }

        SetLocalizeText(target, msg);
    }

    public static void SetLocalize(Transform trans, string objName, string msg)
    {
        // Sets msg as literal text with no lookup. A call with only a string third argument binds
        // to this overload rather than the params one, so a token passed this way is shown raw.
        SpriteText target = GetChild<SpriteText>(trans, objName);
        if (target == null)
        {
            return;
        }

        SetLocalizeText(target, msg);
    }

    public static void SetLocalizeText(SpriteText target, string msg)
    {
        if (target == null)
        {
            return;
        }

        // This is a plain assignment; localizedTextKey is left as it was.
        target.Text = msg;
    }

    #endregion
    #region Camera Angle
    public static float GetScreenToWorldUnit(Camera innerCam)
    {
        // Two screen points one pixel apart vertically, both at screen z 0. With an orthographic
        // camera whose orthographicSize is 5 on a screen 1000 pixels high, this gives 10/1000 =
        // 0.01 world units.
        return Vector3.Distance(innerCam.ScreenToWorldPoint(new Vector3(0f, 1f, 0f)),
                                innerCam.ScreenToWorldPoint(new Vector3(0f, 0f, 0f)));
    }
    #endregion // Camera

    #region ------- Zlib ---------
    public static string CompressionJsonObject(JSONObject obj)
    {
        // The JSON text is gzipped and Base64-encoded, so the result fits in a JSON string value.
        string jsonString = obj.ToString();
        return CompressionString(jsonString);
    }

    public static string CompressionString(string a)
    {
        // Ionic's CompressString encodes the text as UTF-8 before gzipping.
        return System.Convert.ToBase64String(GZipStream.CompressString(a)); 
    }

    public static JSONObject DeCompressionJsonObject(JSONObject obj)
    {
        string jsonString = obj.ToString();
     
        // obj must hold the Base64 text from CompressionJsonObject as a JSON string. Its
        // ToString() includes the surrounding quotes, which are cut off here before decoding.
        jsonString = jsonString.Remove(0, 1);
        jsonString = jsonString.Remove(jsonString.Length-1, 1);

        string decompressedString = DeCompressionString(jsonString);

        return JSONObjectPool.Get(decompressedString);
    }

    public static string DeCompressionString(string z)
    {
        // Invalid Base64 throws FormatException, and the bytes are gunzipped back to text.
        byte[] compressed = System.Convert.FromBase64String(z);

        return GZipStream.UncompressString(compressed);
    }
    #endregion // Zlib

    public static string ConvertDay(int _timeSecond)
    {
        TimeSpan t = TimeSpan.FromSeconds(_timeSecond); //24init
        // The fields are not padded: 90061 seconds gives "1:1:1:1".
        return t.Days + ":" + t.Hours + ":" + t.Minutes + ":" + t.Seconds;
    }

    public static int CalculateGap(BoxCollider _thisCollider, BoxCollider _other)
    {
        // Vertical extents are the collider's center and half-size added to the transform's world
        // y, so scale and rotation are not applied.
        float thisY_Min = _thisCollider.center.y - _thisCollider.size.y / 2 + _thisCollider.transform.position.y;
        float thisY_Max = _thisCollider.center.y + _thisCollider.size.y / 2 + _thisCollider.transform.position.y;

        float otherY_Min = _other.center.y - _other.size.y / 2 + _other.transform.position.y;
        float otherY_Max = _other.center.y + _other.size.y/2 + _other.transform.position.y;

        // 충돌안됨
        if (otherY_Max < thisY_Min)
        {
            // -1 means other lies entirely below this collider, 1 means it lies entirely above,
            // and 0 means they overlap or touch. With this at 0..2 and other at 3..4, the result
            // is 1.
            return -1;
        }
        else if (otherY_Min > thisY_Max)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }

    #region ------ GameObject helpers ----------
    public static void DestroyGameObject(GameObject obj)
    {
        if (obj == null)
        {
            return;
        }
        // Destroy is deferred to the end of the frame, so the object still exists until then.
        UnityEngine.Object.Destroy(obj);
    }

    public static void DestroyAllChildren(GameObject obj)
    {
        if (obj == null)
        {
            return;
        }
        // Because Destroy is deferred, the children stay in the transform while this loop runs,
        // and childCount is unchanged until the frame ends.
        foreach (Transform child in obj.transform)
        {
            UnityEngine.Object.Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Destroys every child but the one named BG.
    /// </summary>
    public static void DestroyChildExceptBG(GameObject obj)
    {
        if (obj == null)
        {
            return;
        }
        foreach (Transform child in obj.transform)
        {
            // The name must match exactly, including case.
            if (child.name != "BG")
            {
                UnityEngine.Object.Destroy(child.gameObject);
            }
        }
    }

    /// <summary>
    /// Gives every child the tag of obj.
    /// </summary>
    public static void SetTagRecursively(GameObject obj)
    {
        if (obj == null)
        {
            return;
        }
        // GetComponentsInChildren includes obj itself and, with true, inactive children too. The
        // tag must be defined in the project.
        foreach (Transform child in obj.GetComponentsInChildren<Transform>(true))
        {
            child.gameObject.tag = obj.tag;
        }
    }

    /// <summary>
    /// Puts the sprites and texts under obj on obj's own layer.
    /// </summary>
    public static void SetGameObjectToSpriteLayer(GameObject obj)
    {
        if (obj == null)
        {
            return;
        }
        // Only objects carrying a SpriteRoot or SpriteText change layer.
        SetSpriteLayer(obj, obj.layer);
    }

    public static void SetObjectRendererEnabled(GameObject obj, bool enabled)
    {
        if (obj == null)
        {
            return;
        }
        // Every Renderer type on obj and its children is switched, inactive ones included.
        foreach (Renderer renderer in obj.GetComponentsInChildren<Renderer>(true))
        {
            renderer.enabled = enabled;
        }
    }

    public static void SetActiveForCount(GameObject obj)
    {
        if (obj == null)
        {
            return;
        }
        obj.SetActive(true);
    }

    public static void SafeDeactivate(GameObject obj)
    {
        if (obj == null)
        {
            return;
        }
        obj.SetActive(false);
    }

    /// <summary>
    /// Shows obj; with bMultiple, only the child at animElement of its image children is shown.
    /// </summary>
    public static void SafeActivateImageRevealing(GameObject obj, bool bMultiple, int animElement)
    {
        if (obj == null)
        {
            return;
        }
        obj.SetActive(true);
        // An out-of-range animElement, or bMultiple false, leaves the children's active states as
        // they were. With three children and animElement 1, only child 1 stays active.
        if (bMultiple && animElement >= 0 && animElement < obj.transform.childCount)
        {
            for (int i = 0; i < obj.transform.childCount; i++)
            {
                obj.transform.GetChild(i).gameObject.SetActive(i == animElement);
            }
        }
    }

    public static void Log(GameObject obj)
    {
        // obj must not be null.
        Debug.Log(obj.name);
    }
    #endregion

    #region ------ Time zone ----------
    /// <summary>
    /// Offset of the device's time zone from UTC, in seconds.
    /// </summary>
    public static int LocalTimeZoneOffset
    {
        get
        {
            // Daylight saving is included, and the offset is taken at the current instant. UTC+9
            // gives 32400.
            return (int)TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow).TotalSeconds;
        }
    }

    public static long ConvertServerTime(double serverTime)
    {
        // The cast truncates toward zero: 1.9 gives 1.
        return (long)serverTime;
    }
    #endregion

    #region ------ Text encoding ----------
    /// <summary>
    /// Text as the hex digits of its bytes in the encoding, e.g. "AB" in UTF-8 gives "4142".
    /// </summary>
    public static string Str2Hex(string str, Encoding encoding)
    {
        byte[] bytes = encoding.GetBytes(str);
        StringBuilder sb = new StringBuilder(bytes.Length * 2);
        foreach (byte b in bytes)
        {
            sb.Append(b.ToString("X2"));
        }
        return sb.ToString();
    }

    /// <summary>
    /// The reverse of Str2Hex.
    /// </summary>
    public static string Buff2Str(string hex, Encoding encoding)
    {
        // Two hex digits make one byte, so an odd final digit is ignored, and a character that is
        // not a hex digit throws FormatException.
        byte[] bytes = new byte[hex.Length / 2];
        for (int i = 0; i < bytes.Length; i++)
        {
            bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
        }
        return encoding.GetString(bytes);
    }

    /// <summary>
    /// The text as it goes into a JSON field (null as empty). JSONObject escapes backslashes, quotes
    /// and line breaks when it writes the packet and reads them back, so they are not escaped here too.
    /// </summary>
    public static string GetEscapeConvertString(string str)
    {
        if (str == null)
        {
            return string.Empty;
        }
        return str;
    }
    #endregion

}
