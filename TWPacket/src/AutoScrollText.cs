using UnityEngine;
using System.Collections;

/// <summary>
/// 텍스트 왼쪽으로 슈르륵 흐르는 스크롤
/// </summary>
public sealed class AutoScrollText : MonoBehaviour
{
    // 스크롤 척도 기준값
    // 보통 -1 ~ 2의 범위인데
    // 정확히 영역에 들어가기위해 약간 넉넉하게 잡았음
    // 숫자조절을 통해 스피드를 제어할수있음
    private float scrollStartPosition = -1.0f;
    private float scrollEndPosition = 2.0f;

    // 스크롤 지속 시간 (초)
    public float scrollDuration = 1.0f;

    // 스크롤 방향 선택 enum
    public enum ScrollDirection
    {
        Left,
        Right
    }
    // 스크롤 방향
    public UIScrollList.ORIENTATION scrollDirection;

    // 보여지는 영역
    public Vector2 viewableSize = new Vector2(0, 0);
    // 글씨 크기
    public float fontSize = 24;
    // 글씨 색
    public Color fontColor = Color.white;
    // 텍스트 정렬
    public SpriteText.Alignment_Type alignment = SpriteText.Alignment_Type.Center;

    // 초기화되었는지 여부판단
    private bool isInitialized;

    // 텍스트를 돌릴 스크롤 리스트 콤포넌트
    private UIScrollList scrollList;

    // 스크롤리스트에 등록되는 텍스트 컨테이너
    private UIListItemContainer container;

    // 텍스트
    private SpriteText text;

    // 텍스트 넉다운
    private SpriteText text_nonscroll;


    // Coroutine function
    IEnumerator UpdateRoutine()
    {
        //전 프레임에 파괴되었있을수도 있으니 기다림
        yield return new WaitForEndOfFrame();

        //다음프레임을 위해 대기
        yield return new WaitForSeconds(0.03f);

        // 처음 위치 재설정
        scrollList.ScrollPosition = scrollStartPosition;

        // 리스트 끝으로 스크롤
        scrollList.ScrollListTo(scrollEndPosition, scrollDuration, EZAnimation.EASING_TYPE.Linear);

        // 스크롤이 끝날때까지 기다림
        yield return new WaitForSeconds(scrollDuration);

        // 스크롤이 끝남

        Play();
    }

    void OnDestroy()
    {
        Clear();

        text = null;
        text_nonscroll = null;
        container = null;
    }

    /// <summary>
    /// 초기화
    /// </summary>
    public void Init()
    {
        // The list and its position shift are made only once. Later Init calls reuse them and only
        // rebuild the items, so the shift is never applied twice.
        if (scrollList == null)
        {
            scrollList = this.gameObject.AddComponent<UIScrollList>();
            scrollList.orientation = scrollDirection;
            scrollList.touchScroll = false; // 유저가 스크롤 불가
            scrollList.viewableArea = viewableSize;
            scrollList.clipContents = true; // 뷰한계 자르기
            scrollList.clipWhenMoving = true; // 이동시에만 자르기
            scrollList.repositionOnEnable = false;

            //위치보정
            Vector3 p = scrollList.transform.localPosition;
            // Moves the list so the left-anchored text lines up with the chosen alignment. For
            // example, a width of 200 with Left alignment adds 100 to x, and any other alignment
            // leaves x unchanged.
            switch (this.alignment)
            {
                case SpriteText.Alignment_Type.Left:
                    p.x += viewableSize.x / 2f;
                    break;
                case SpriteText.Alignment_Type.Center:
                    break;
                case SpriteText.Alignment_Type.Right:
                    p.x -= viewableSize.x / 2f;
                    break;
            }
            scrollList.transform.localPosition = p;
        }

        // 기존거 지우기
        this.Clear();

        // UI 으로 표시할 컨테이너 생성
        GameObject container_ob = new GameObject("TextContainer");
        // New objects take this object's layer so the same camera draws and clips them.
        container_ob.layer = gameObject.layer;
        container = container_ob.AddComponent<UIListItemContainer>();

        // 텍스트 오브젝트 생성
        GameObject text_ob = new GameObject("Text");
        text_ob.layer = gameObject.layer;

        // 텍스트 콤포넌트 Add
        text = text_ob.AddComponent<SpriteText>();
        text.SetCharacterSize(fontSize);
        text.Color = fontColor;
        text.Anchor = SpriteText.Anchor_Pos.Middle_Left;
        text.SetAlignment(alignment);

        // 컨테이너를 텍스트 넣기
        container.MakeChild(text.gameObject);

        // 포지션 0,0,0 으로 초기화
        text.transform.localPosition = Vector3.zero;

        // 아이템 스캔
        container.ScanChildren();

        // UI 넣기
        scrollList.AddItem(container_ob);

        // 넉다운 텍스트
        GameObject text_ob_nonscroll = new GameObject("Text");
        text_ob_nonscroll.layer = gameObject.layer;

        text_nonscroll = text_ob_nonscroll.AddComponent<SpriteText>();
        text_nonscroll.SetCharacterSize(fontSize);
        text_nonscroll.Color = fontColor;
        text_nonscroll.Anchor = SpriteText.Anchor_Pos.Middle_Left;
        text_nonscroll.SetAlignment(alignment);

        //넉다운 텍스트 위치 강제설정
        text_ob_nonscroll.transform.parent = gameObject.transform;
        // With a Middle_Left anchor, this puts the still label's left edge at the left border of
        // the viewable area. For example, a width of 200 gives x = -100.
        text_ob_nonscroll.transform.localPosition = new Vector3(-viewableSize.x / 2f, 0, 0);
        text_ob_nonscroll.transform.localScale = Vector3.one;

        //초기화완료
        isInitialized = true;

        //시작할때는 기본적으로 scroll만 활성화
        OnOffSubText(false);

        //비활성화 상태 시작
        scrollList.enabled = false;
    }

    /// <summary>
    /// 클리어
    /// </summary>
    void Clear()
    {
        if (isInitialized)
        {
            // 모든 아이템 정리
            scrollList.ClearList(true);

            // Clearing drops the flag, so the next SetText or SetColor rebuilds the items through
            // Init.
            isInitialized = false;
        }
    }

    /// <summary>
    /// 텍스트 설정
    /// </summary>
    /// <param name="t"></param>
    public void SetText(string t)
    {
        //초기화 확인
        if (!isInitialized)
            Init();

        // 텍스트 설정
        text.Text = t;

        // 텍스트 길이
        if (text.TotalWidth > viewableSize.x)
        {
            //강제가공
            string t2 = t;
            // Tries the longest prefix first and drops one character per step, keeping the first
            // one that fits once "..." is added. If none fits, the loop ends with the first
            // character plus "...".
            for (int i = t.Length; i > 0; i--)
            {
                t2 = t.Substring(0, i) + "...";
                float width = text.GetWidth(t2);
                // An exact fit is accepted.
                if (width <= viewableSize.x)
                    break;
            }
            text_nonscroll.Text = t2;
        }
        else
        {
            text_nonscroll.Text = t;
        }
        // The still label stays hidden unless Stop has already shown it.
        OnOffSubText(!this.text.gameObject.activeSelf);

        // 레이아웃 업데이트
        scrollList.UpdateCamera();
    }

    /// <summary>
    /// 전체 텍스트 색 설정
    /// </summary>
    /// <param name="_color"></param>
    public void SetColor(Color _color)
    {
        //초기화 확인
        if (!isInitialized)
            Init();

        text.Color = _color;
        text_nonscroll.Color = _color;
    }

    /// <summary>
    /// 스크롤 시작
    /// </summary>
    public void Play()
    {
        // 아직 초기화 되지 않음
        if (!isInitialized)
            return;

        // 루틴이 실행중일수있으니 중단
        StopAllCoroutines();

        // 넉다운 비활성
        OnOffSubText(false);

        // 아직 비활성화 되어있으면 활성화
        if (!scrollList.enabled)
            scrollList.enabled = true;

        // 루틴 실행
        Coroutine routine = StartCoroutine(UpdateRoutine());
    }

    /// <summary>
    /// 스크롤 멈춤
    /// </summary>
    public void Stop()
    {
        // 아직 초기화 되지 않음
        if (!isInitialized)
            return;

        // 루틴 강제로 중단
        StopAllCoroutines();

        // 넉다운 재설정
        OnOffSubText(true);

        // 스크롤 정지
        scrollList.enabled = false;
    }

    #region private

    /// <summary>
    /// SubText OnOff
    /// </summary>
    /// <param name="onoff"></param>
    private void OnOffSubText(bool onoff)
    {
        // An empty still label is never shown, and the scrolling text stays visible instead.
        if (text_nonscroll.Text.Length <= 0)
            onoff = false;

        if (onoff)
        {
            text_nonscroll.gameObject.SetActive(true);
            text.gameObject.SetActive(false);
        }
        else
        {
            text_nonscroll.gameObject.SetActive(false);
            text.gameObject.SetActive(true);
        }
    }

    #endregion
}
