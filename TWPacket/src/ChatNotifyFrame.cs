/*
 * Sizes and positions the background frame behind stacked chat notification popups. Init anchors
 * the frame near the top of the GUI camera's view and works out horizontal offsets for the current
 * screen width. UpdateNotifyPosition, called as TWChatUI.Instance.notifies changes, tweens the
 * frame to 55 units of height per notification, or scales it flat when none remain.
 * CompltedPopupFrame then lays the popups out downward in 55-unit steps and opens the newest one.
 * iTween reaches UpdatePopupFrameSize and CompltedPopupFrame by name through the onupdate and
 * oncomplete entries.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 팝업 채팅 프레임
/// </summary>
public sealed class ChatNotifyFrame : MonoBehaviour
{
    PackedSprite frame;
    /// <summary>
    /// 팝업 창 크기
    /// </summary>
    public static int popupFrameWidth = 880;

    // 팝업채팅 프레임 위치를 위한 좌표
    /// <summary>
    /// 팝업 프레임 위치
    /// </summary>
    readonly int popupFramePosX = 115;
    /// <summary>
    /// 팝업 프레임 위치 배틀중
    /// </summary>
    readonly int popupFramePosXBattle = 270;
    /// <summary>
    /// 보정 전 기준이 되는 사이즈
    /// </summary>
    readonly int screenFixedWidth = 714;
    /// <summary>
    /// 팝업 프레임 높이
    /// </summary>
    readonly int popupFrameHeight = 55;
    /// <summary>
    /// 오프셋 보정값
    /// </summary>
    readonly int offsetFixed = -27;

    /// <summary>
    /// Popup컬럼 하나당 몇 만큼 Y좌표를 이동할지
    /// </summary>
    public static readonly int offset = 55;

    /// <summary>
    /// 프레임 위치 조정을 위한 보정값 프리팹 로드시 계산됨
    /// </summary>
    public float diffX;

    /// <summary>
    /// 프레임 위치 조정을 위한 보정값 프리팹 로드시 계산됨, 전투 중
    /// </summary>
    public float diffXBattle;

    /// <summary>
    /// Keeps OnUpdateSize from moving the frame before Init has computed diffX and diffXBattle.
    /// </summary>
    bool initialize = false;

    /// <summary>
    /// 화면 사이즈 조절 시 프레임 위치 보정
    /// </summary>
    public void OnUpdateSize()
    {
        if(!initialize)
        {
            return;
        }

        if (Game.GameState != Game.GAME_STATE.GAMESTATE_PLAY)          // 메인이랑 전투 피격에 걸리도록
        {
            // Any state other than play uses the battle offset.
            transform.localPosition = new Vector3(diffXBattle, this.transform.localPosition.y, 
                this.transform.localPosition.z);
        }
        else
        {
            transform.localPosition = new Vector3(diffX, this.transform.localPosition.y,
                this.transform.localPosition.z);
        }
    }

    /// <summary>
    /// 초기화
    /// </summary>
    public void Init()
    {
        this.initialize = true;
        // Places the frame 80 units below the GUI camera's orthographic size, at z -6200.
        transform.localPosition = new Vector3(this.transform.localPosition.x,
            CameraConfig.Instance.GUICam.orthographicSize - 80, -6200f);
        frame = this.gameObject.GetComponent<PackedSprite>();
        //보정 수치를 계산함.
        float dScale = CameraConfig.Instance.GUICam.orthographicSize / Screen.height;
        // For example orthographicSize 320, Screen.height 640 and Screen.width 1136 give dScale
        // 0.5 and width 568, so diffX = 115 + (568 - 714) = -31 and diffXBattle = 124.
        float width = Screen.width * dScale;
        diffX = popupFramePosX + (width - screenFixedWidth);
        diffXBattle = popupFramePosXBattle + (width - screenFixedWidth);

        frame.width = popupFrameWidth;

        OnUpdateSize();

        frame.Final();
    }

    /// <summary>
    /// 알림 메시지 창 업데이트
    /// </summary>
    /// <param name="isAdd">컬럼을 추가시키는지 삭제시키는지 여부</param>
    public void UpdateNotifyPosition(bool isAdd)
    {
        if (TWChatUI.Instance == null)
        {
            return;
        }

        OnUpdateSize();
        int notifyCount = TWChatUI.Instance.notifies.Count;

        //값 리셋
        iTween[] comp = this.gameObject.GetComponents<iTween>();
        // Destroying every iTween on the frame ends any running tween so the new one does not
        // compete with it.
        for (int i = 0; i < comp.Length; ++i)
            DestroyImmediate(comp[i]);

        // With no notifications left the frame is scaled flat over 0.12 seconds; its height is
        // left as it was.
        if (notifyCount <= 0)
        {
            Hashtable beginParameter = iTween.Hash
            (
                "scale", new Vector3(1f, 0.0f, 1f)
                , "islocal", true
                , "time", 0.12f
                , "ignoretimescale", true
            );

            iTween.ScaleTo(this.gameObject, beginParameter);
        }
        else
        {
            // Brings back a frame flattened by the empty case before it grows again.
            if (this.transform.localScale.y < 1.0f)
                this.transform.localScale = Vector3.one;

            // The first notification sets the height directly, scales the frame up and places the
            // popup at once.
            if (notifyCount == 1 && isAdd)
            {
                frame.height = popupFrameHeight * notifyCount;
                frame.Final();

                Hashtable beginParameter = iTween.Hash
                (
                    "scale", new Vector3(1f, 1f, 1f)
                    , "islocal", true
                    , "time", 0.12f
                    , "ignoretimescale", true
                );

                iTween.ScaleTo(this.gameObject, beginParameter);
                CompltedPopupFrame(isAdd);
            }
            else
            {
                // The height already fits, so only the popups are laid out again.
                if (frame.height == popupFrameHeight * notifyCount)
                {
                    CompltedPopupFrame(isAdd);
                }
                else
                {
                    float currentHeight = frame.height;
                    Hashtable beginParameter = null;

                    // Growing lays out the popups only when the 0.2 second height tween completes,
                    // so the new one opens in a grown frame; shrinking tweens for 0.3 seconds and
                    // lays out at once.
                    if (isAdd)
                    {
                        beginParameter = iTween.Hash
                        (
                            "from", currentHeight, "to", popupFrameHeight * notifyCount
                            , "time", 0.2f
                            , "onupdateparams", currentHeight
                            , "onupdate", "UpdatePopupFrameSize"
                            , "onupdatetarget", this.gameObject
                            , "oncomplete", "CompltedPopupFrame"
                            , "oncompletetarget", this.gameObject
                            , "oncompleteparams", isAdd
                            , "ignoretimescale", true
                        );
                    }
                    else
                    {
                        beginParameter = iTween.Hash
                        (
                            "from", currentHeight, "to", popupFrameHeight * notifyCount
                            , "time", 0.3f
                            , "onupdateparams", currentHeight
                            , "onupdate", "UpdatePopupFrameSize"
                            , "onupdatetarget", this.gameObject
                            , "ignoretimescale", true
                        );
                        CompltedPopupFrame(isAdd);
                    }
                    iTween.ValueTo(this.gameObject, beginParameter);
                }
            }
        }
    }


    /// <summary>
    /// Receives each tweened height boxed as object and applies it to the sprite.
    /// </summary>
    void UpdatePopupFrameSize(object _height)
    {
        float height = (float)_height;
        frame.height = height;
        frame.Final();
    }
    /// <summary>
    /// Lays out the popups at y = -27 - i * 55; for example with three notifications after an add,
    /// popups 0 and 1 move to -27 and -82 and popup 2 is placed at -137 and opened.
    /// </summary>
    void CompltedPopupFrame(object _isAdd)
    {
        if (TWChatUI.Instance == null)
        {
            return;
        }

        // Arrives boxed, either from a direct call or from iTween's oncompleteparams.
        bool isAdd = (bool)_isAdd;

        System.Collections.Generic.List<ChatNotifyPopup> list = TWChatUI.Instance.notifies;

        if (list.Count == 1 && isAdd)
        {
            list[0].gameObject.SetActive(true);
            list[0].gameObject.transform.localScale = Vector3.one;
            list[0].transform.localPosition = new Vector3(0f, offsetFixed, 0f);
            list[0].OnOpenAni();
        }
        else
        {
            int newMsgIndex = list.Count;

            if (isAdd)
                --newMsgIndex;

            for (int i = 0; i < newMsgIndex; ++i)
            {
                Hashtable beginParameter = iTween.Hash
                (
                    "position", new Vector3(0f, offsetFixed + (i * -offset), 0f)
                    , "islocal", true
                    , "time", 0.3f
                    , "ignoretimescale", true
                );

				iTween.MoveTo(list[i].gameObject, beginParameter);
                list[i].gameObject.transform.localScale = Vector3.one;
                list[i].gameObject.SetActive(true);
            }

            if (isAdd)
            {
                list[newMsgIndex].gameObject.SetActive(true);
                list[newMsgIndex].gameObject.transform.localScale = Vector3.one;
                list[newMsgIndex].transform.localPosition = new Vector3(0f,offsetFixed + ((list.Count-1) * -offset), 0f);
                list[newMsgIndex].OnOpenAni();
            }
        }
    }
}
