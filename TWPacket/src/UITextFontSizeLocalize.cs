using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 현재 해당 스크립트를 붙여 놓은 스프라이트 텍스트 객체와 연동
/// 해당 텍스트가 지역화를 지원하고 있고 이에 맞는 지역화 폰트 사이즈를 부여함
/// 최초 로드시 멤버로 등록된 스프라이트 텍스트 객체들이 지역화 폰트 사이즈로 설정됨.
/// </summary>
public sealed class UITextFontSizeLocalize : MonoBehaviour
{

    #region Types
    /// <summary>
    /// 제공하는 지역화 폰트 타입
    /// </summary>
    public enum LOCALIZE_FONT_TYPE
    {
        // 영문
        ENG = 0,
        // 한글
        KOR = 1,
        // 일본어
        JPN = 2,
        // 중국어(통합 표기)
        ZHO = 3,
        // 중국어 간체
        CHI = 4,
        // 스페인어
        SPA = 5,
        // 프랑스어
        FRA = 6,
        // 독일어
        DEU = 7,
        // 러시아어
        RUS = 8,
    }

    /// <summary>
    /// 지역화 폰트 사이즈 정보
    /// </summary>
    [Serializable]
    public class FontSizeInfo
    {
        // 타입
        public LOCALIZE_FONT_TYPE supportLan = LOCALIZE_FONT_TYPE.ENG;

        // 해당 타입에 해당하는 폰트 사이즈
        public int fontSize;

        /// <summary>
        /// 해당 객체의 지역화 언어의 국가 소대문자코드 빼오기
        /// </summary>
        public string GetLanCode()
        {
            // 지원 언어 코드
            string[] supportCode = LanguageCode.SupportedLanguage.GetArray();

            // An empty code is returned when the enum value has no matching entry in the supported
            // code array.
            string strLanCode = string.Empty;

            // The enum's numeric value indexes the dumped code array, so the enum order must
            // follow that array's order.
            if (((int)supportLan) < supportCode.Length)
            {
                strLanCode = supportCode[(int)supportLan];
            }

            return strLanCode;
        }
    }

    #endregion


    #region Members
    /// <summary>
    /// 폰트 사이즈 지역화 시 대상이 되는 스프라이트 텍스트들
    /// </summary>
    [SerializeField]
    public List<SpriteText> effectFontList = new List<SpriteText>();

    /// <summary>
    /// 지역화 폰트 사이즈 정보
    /// </summary>
    [SerializeField]
    public List<FontSizeInfo> fontSizeInfo = new List<FontSizeInfo>();

    /// <summary>
    /// 폰트 사이즈 정보내에 현재 지역화 언어에 부합되는 값을 찾을 수 없는 경우 기본값
    /// </summary>
    [SerializeField]
    public int defaultFontSize = 43;

    #endregion


    #region Utility

    /// <summary>
    /// 초기화
    /// </summary>
    private void Start()
    {
        // 폰트 사이즈
        int fontSize = defaultFontSize;

        // 폰트 사이즈를 변경 할 대상이 존재해야함
        if (effectFontList != null)
        {
            // 폰트 사이즈 정보 리스트가 존재하지 않으면
            if (fontSizeInfo == null)
            {
                // 기본 값 전달
                fontSize = defaultFontSize;
            }

            // 폰트 사이즈 적용할 언어에 해당되는 폰트 사이즈를 할당한다.
            for (int i = 0; fontSizeInfo != null && i < fontSizeInfo.Count; i++)
            {
                // 지역화 언어에 일치되는 폰트 사이즈 정보를 찾았으면
                if (LocalizedText.GetLanguage().Equals(fontSizeInfo[i].GetLanCode()))
                {
                    // 해당 폰트 사이즈 할당
                    fontSize = fontSizeInfo[i].fontSize;
                }
            }

            // 해당 폰트 사이즈 변경
            for (int i = 0; i < effectFontList.Count; i++)
            {
                // The size is applied only once, in Start. If several entries match the current
                // language, the last one in the list wins; with no match, defaultFontSize is used.
                effectFontList[i].SetCharacterSize(fontSize);
            }
        }

    }

    #endregion
}
