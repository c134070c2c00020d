using UnityEngine;
using System.Collections;

/// <summary>
/// 하나의 텍스트를 왼쪽에서 오른쪽으로 슈르륵 끊기지않고 반복해서 흐르게 만든다.
/// </summary>
public sealed class AutoScrollTextAntiSync : MonoBehaviour
{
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

    // 스크롤 척도 기준값
    // 숫자조절을 통해 스피드를 제어할수있음
    private float scrollStartPosition = 0.0f;
    /// <summary>
    /// This is public, but every SetText overwrites it, so a value set in the inspector does not
    /// survive.
    /// </summary>
    public float scrollCheckPosition = 0.0f;
    private float scrollEndPosition = 1.0f;


    // 초기화되었는지 여부판단
    private bool isInitialized;

    // 텍스트를 돌릴 스크롤 리스트 콤포넌트
    private UIScrollList scrollList;

    // 스크롤리스트에 등록되는 텍스트 컨테이너
    private UIListItemContainer container;

    // 정방향 텍스트
    private SpriteText text;

    // 반복될 역방향 텍스트
    private SpriteText text2;

    // 넉다운 텍스트
    private SpriteText text_nonscroll;


    // Coroutine function
    IEnumerator UpdateRoutine()
    {
        //전 프레임에 파괴되었있을수도 있으니 기다림
        yield return new WaitForEndOfFrame();

        // 처음 위치 재설정
        scrollList.ScrollPosition = scrollStartPosition;

        // 리스트 끝으로 스크롤
        scrollList.ScrollListTo(scrollCheckPosition, scrollDuration, EZAnimation.EASING_TYPE.Linear);

        // 스크롤이 끝날때까지 기다림
        yield return new WaitForSeconds(scrollDuration);

        // 스크롤이 끝남

        Play();
    }

    void OnDestroy()
    {
        Clear();

        text = null;
        text2 = null;
        text_nonscroll = null;
        container = null;
    }

    /// <summary>
    /// 초기화
    /// </summary>
    public void Init()
    {
        // The list and its position shift are made only once. Later Init calls reuse them and only
        // rebuild the items.
        if (scrollList == null)
        {
            scrollList = this.gameObject.AddComponent<UIScrollList>();
            scrollList.orientation = scrollDirection;
            scrollList.touchScroll = false;     // 유저가 스크롤 불가
            scrollList.viewableArea = viewableSize;
            scrollList.clipContents = true;     // 뷰한계 자르기
            scrollList.clipWhenMoving = true;   // 이동시에만 자르기
            scrollList.repositionOnEnable = false;
            // This is the gap between the two copies. SetText counts it three times in the total
            // width.
            scrollList.itemSpacing = 10.0f;     // 반복할 컨테이너끼리 간격


            //위치보정
            Vector3 p = scrollList.transform.localPosition;
            // For example, a width of 200 with Left alignment adds 100 to x. Any other alignment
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

        // 정방향 텍스트 컨테이너 생성
        GameObject container_ob = new GameObject("TextContainer");
        container_ob.layer = gameObject.layer;
        container = container_ob.AddComponent<UIListItemContainer>();

        // 정방향 텍스트 생성
        GameObject text_ob = new GameObject("Text");
        text_ob.layer = gameObject.layer;

        text = text_ob.AddComponent<SpriteText>();
        text.SetCharacterSize(fontSize);
        text.Color = fontColor;
        text.Anchor = SpriteText.Anchor_Pos.Middle_Left;
        text.SetAlignment(alignment);

        container.MakeChild(text.gameObject);
        text.transform.localPosition = Vector3.zero;
        container.ScanChildren();
        scrollList.AddItem(container_ob);


        // 역방향 텍스트 컨테이너 생성
        GameObject container_ob2 = new GameObject("TextContainer");
        container_ob2.layer = gameObject.layer;
        // From here the field refers to the second container, and the first one stays reachable
        // only through the list.
        container = container_ob2.AddComponent<UIListItemContainer>();

        // 역방향 텍스트 생성
        GameObject text_ob2 = new GameObject("Text");
        text_ob2.layer = gameObject.layer;

        text2 = text_ob2.AddComponent<SpriteText>();
        text2.SetCharacterSize(fontSize);
        text2.Color = fontColor;
        text2.Anchor = SpriteText.Anchor_Pos.Middle_Left;
        text2.SetAlignment(alignment);

        container.MakeChild(text2.gameObject);
        text2.transform.localPosition = Vector3.zero;
        container.ScanChildren();
        scrollList.AddItem(container_ob2);


        // 넉다운 텍스트
        GameObject text_ob_nonscroll = new GameObject("Text");
        text_ob_nonscroll.layer = gameObject.layer;

        text_nonscroll = text_ob_nonscroll.AddComponent<SpriteText>();
        text_nonscroll.SetCharacterSize(fontSize);
        text_nonscroll.Color = fontColor;
        text_nonscroll.Anchor = SpriteText.Anchor_Pos.Middle_Left;
        text_nonscroll.SetAlignment(alignment);

        text_ob_nonscroll.transform.parent = gameObject.transform;
        // With a Middle_Left anchor, this puts the still label's left edge at the left border of
        // the viewable area, e.g. x = -100 for a width of 200.
        text_ob_nonscroll.transform.localPosition = new Vector3(-viewableSize.x / 2f, 0, 0);
        text_ob_nonscroll.transform.localScale = Vector3.one;

        // 초기화완료
        isInitialized = true;

        //시작할때는 기본적으로 scroll만 활성화
        OnOffSubText(false);

        // 비활성화 상태 시작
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
        // When the text overflows, the second copy repeats it so a copy follows the first one
        // through the loop, and the still label is left empty. When the text fits, only the first
        // copy carries text.
        if (text.TotalWidth > viewableSize.x)
        {
            // 보여지는 텍스트가 보여지는 라벨을 초과하는 경우 넉다운 텍스트 비우기
            text_nonscroll.Text = string.Empty;

            // 다 보이지 않으니까 2번째 텍스트에서만 글자 올림
            text2.Text = t;
        }
        else
        {
            // 보여지는 텍스트가 완벽히 보일경우 넉다운 텍스트 그대로 세팅해줌
            text_nonscroll.Text = t;

            // 단방향임 그러므로 2번째 텍스트는 비워줌
            text2.Text = string.Empty;
        }

        // 텍스트 전체 길이 계산
        float totalWidth = text.TotalWidth + text2.TotalWidth + (scrollList.itemSpacing * 3.0f);
        float viewWidth = viewableSize.x;
        float over = totalWidth - viewWidth;
        // Over is positive only in this branch, so the division never divides by zero or a
        // negative number. For example, with both copies 300 wide, spacing 10 and view 200, the
        // total is 630 and over is 430. The check position is then 300 / 430 ≈ 0.70, the share of
        // the overflow that equals one copy's width. The routine scrolls to this point and then
        // restarts from 0.
        if (totalWidth > viewWidth) // 전체 폭이 넘치면..
            scrollCheckPosition = text.TotalWidth / over;
        else
            scrollCheckPosition = 1.0f;

        // The still label stays hidden unless Stop has already shown it.
        OnOffSubText(!this.text.gameObject.activeSelf);

        // 화면 수정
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
        text2.Color = _color;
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

        //루틴 실행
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
        // With an overflowing text the still label is empty, so Stop keeps both scrolling copies
        // shown instead of a still label.
        if (text_nonscroll.Text.Length <= 0)
            onoff = false;

        if (onoff)
        {
            text_nonscroll.gameObject.SetActive(true);
            text.gameObject.SetActive(false);
            // Both copies are always toggled together, opposite to the still label.
            text2.gameObject.SetActive(false);
        }
        else
        {
            text_nonscroll.gameObject.SetActive(false);
            text.gameObject.SetActive(true);
            text2.gameObject.SetActive(true);
        }
    }

    #endregion
}
