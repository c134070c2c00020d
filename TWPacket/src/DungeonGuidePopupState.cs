/*
 * Shows a tutorial overlay that dims the screen, points at one spot and reports the player's
 * answer to TutorialManager. A static Set* method pushes the guide sub-state and fetches its
 * instance through Game.GetSubGSO. It then closes any other open guide through ResetQuest, turns
 * off the inputs the chosen mode does not use, shows one indicator, and moves the target button or
 * touch boxes over the given transform. The Set* methods read the buttons and the indicators array
 * that the setup override fills, so that override must already have run. A tap on an enabled
 * input, or the timer in SetDimOnly, calls TutorialManager.DungeonGuide_Step_Button with -1, or
 * with the box number for a touch box.
 */
using UnityEngine;

public class DungeonGuidePopupState : PopupState {

    public enum GuideType
    {
        TOUCHBUTTON,     // 화살표 지시자가 있고 터치가 가능한 가이드
        TOUCHANYWHERE,   // 터치가 어디서나 가능한 가이드
        ONLYDIM,
        TOUCHBOX,       // 손가락이 나타나서 이곳을 누르라는 가이든
        TOUCHNODIM,
    }
    public enum IndicatorType
    {
        ARROW,          // 화살표
        CIRCLEARROW,    // 궤도를 도는 화살표
        TOUCHARROW,     // 손가락이 누르는 화살표
        PRESSARROW,     // 눌러주라고 표시되는 화살표
        ELLIPSEARROW,   // 타원을 도는 화살표
        CIRCLE,         // 원
        DRAGARROW,      // 드래그 할 수 있도록하는 화살표
        TOUCHBOX,       // 그대로 박스
        FOCUSING_1,     // 초점
        FOCUSING_2,
        TUTORIAL_DRAG_01,
        TUTORIAL_DRAG_02,
        NONE,
    }



    // UI
    UnityEngine.Transform popupRoot;
    /// <summary>
    /// Indexed by (int)IndicatorType and sized to NONE, the last value, so every real type has a
    /// slot and NONE has none; this is why the Set* methods skip NONE before indexing.
    /// </summary>
    UnityEngine.Transform[] indicators = new UnityEngine.Transform[(int)IndicatorType.NONE];
    UIButton targetButton;
    UIButton anywhereButton;
    /// <summary>
    /// Four boxes found as TouchBoxes/Button1 to Button4; OnTouchButton reads the digit after
    /// "Button" in the tapped box's name as the answer.
    /// </summary>
    UIButton[] touchBoxes;

    /// <summary>
    /// Size given to the target button and its collider when the target has no child sprite, or one
    /// whose area is 100 or less.
    /// </summary>
    private static UnityEngine.Vector2 DEFALUT_BUTTON = new UnityEngine.Vector2(250, 200);

    public GuideType guideType;
    public IndicatorType indicatorType;

    // Popup Base
    public override void __n4bf5122f344554c53bde2ebb()
    {
        // Every Find path must exist under the popup contents, since each result is used without a
        // null check.
        popupRoot = base.contents.transform;

        targetButton = popupRoot.Find("TargetButton").GetComponent<UIButton>();
        targetButton.SetInputDelegate(OnTargetButton);
        // Moves the target button far to the side (x = 10000) until a Set* call places it over a
        // target.
        targetButton.transform.localPosition = new Vector3(10000.0f, 0, 0);
        targetButton.controlIsEnabled = true;

        anywhereButton = popupRoot.Find("AnywhereButton").GetComponent<UIButton>();
        anywhereButton.SetInputDelegate(OnAnywhereButton);
        anywhereButton.controlIsEnabled = true;

        touchBoxes = new UIButton[4];
        for (int i = 0; i < 4; ++i)
        {
            touchBoxes[i] = popupRoot.Find("TouchBoxes/Button" + (i + 1)).GetComponent<UIButton>();
            touchBoxes[i].SetInputDelegate(OnTouchButton);
            touchBoxes[i].controlIsEnabled = true;
        }

        // Indicator
        indicators[(int)IndicatorType.ARROW] = popupRoot.Find("TargetButton/Arrow");
        // Every indicator starts hidden; a Set* call turns on the one it needs.
        indicators[(int)IndicatorType.ARROW].gameObject.SetActive(false);

        indicators[(int)IndicatorType.CIRCLEARROW] = popupRoot.Find("TargetButton/CircleArrow");
        indicators[(int)IndicatorType.CIRCLEARROW].gameObject.SetActive(false);

        indicators[(int)IndicatorType.TOUCHARROW] = popupRoot.Find("TargetButton/TouchArrow");
        indicators[(int)IndicatorType.TOUCHARROW].gameObject.SetActive(false);

        indicators[(int)IndicatorType.PRESSARROW] = popupRoot.Find("TargetButton/PressArrow");
        indicators[(int)IndicatorType.PRESSARROW].gameObject.SetActive(false);

        indicators[(int)IndicatorType.ELLIPSEARROW] = popupRoot.Find("TargetButton/EllipseArrow");
        indicators[(int)IndicatorType.ELLIPSEARROW].gameObject.SetActive(false);

        indicators[(int)IndicatorType.CIRCLE] = popupRoot.Find("TargetButton/Circle");
        indicators[(int)IndicatorType.CIRCLE].gameObject.SetActive(false);

        indicators[(int)IndicatorType.DRAGARROW] = popupRoot.Find("TargetButton/DragArrow");
        indicators[(int)IndicatorType.DRAGARROW].gameObject.SetActive(false);

        // The touch-box indicator is the whole TouchBoxes group, so showing or moving it carries
        // all four boxes together.
        indicators[(int)IndicatorType.TOUCHBOX] = popupRoot.Find("TouchBoxes");
        indicators[(int)IndicatorType.TOUCHBOX].gameObject.SetActive(false);

        indicators[(int)IndicatorType.FOCUSING_1] = popupRoot.Find("TargetButton/MultiArrow1");
        indicators[(int)IndicatorType.FOCUSING_1].gameObject.SetActive(false);

        indicators[(int)IndicatorType.FOCUSING_2] = popupRoot.Find("TargetButton/MultiArrow2");
        indicators[(int)IndicatorType.FOCUSING_2].gameObject.SetActive(false);

        indicators[(int)IndicatorType.TUTORIAL_DRAG_01] = popupRoot.Find("TargetButton/TutorialDragArrow01");
        indicators[(int)IndicatorType.TUTORIAL_DRAG_01].gameObject.SetActive(false);

        indicators[(int)IndicatorType.TUTORIAL_DRAG_02] = popupRoot.Find("TargetButton/TutorialDragArrow02");
        indicators[(int)IndicatorType.TUTORIAL_DRAG_02].gameObject.SetActive(false);

        InitGuideAlign();
    }


    /// <summary>
    /// Starts the guide with no indicator chosen and the touch boxes at their layout place; the
    /// Set* calls choose the indicator and move the target button.
    /// </summary>
    void InitGuideAlign()
    {
        indicatorType = IndicatorType.NONE;
        indicators[(int)IndicatorType.TOUCHBOX].localPosition = Vector3.zero;
    }

    public override void OnDestroyPopup()
    {
        // The null check makes a second call do nothing; handlers are removed before the
        // references are dropped, so the buttons no longer call back into this popup.
        if (popupRoot != null)
        {
            popupRoot = null;

            targetButton.RemoveInputDelegate(OnTargetButton);
            targetButton = null;

            anywhereButton.RemoveInputDelegate(OnAnywhereButton);
            anywhereButton = null;

            for (int i = 0; i < 4; ++i)
            {
                touchBoxes[i].RemoveInputDelegate(OnTouchButton);
                touchBoxes[i] = null;
            }
            touchBoxes = null;
        }
    }

    // touchbutton
    public static void SetTouchTargetButton(Transform target, float x, float y = 0, IndicatorType type = IndicatorType.ARROW)
    {
        // When the chat UI is active, the chat button handler is called before the guide opens.
        if (TWChatUI.Instance.isActiveAndEnabled)
            GameUI.Instance.ChattingButton();

        // Focusing types use the marker layout of SetFocusingButton, so they are handed over with
        // only the first target and this method stops.
        if (type == IndicatorType.FOCUSING_1 || type == IndicatorType.FOCUSING_2)
        {
            SetFocusingButton(target, null, x, y, 0, 0);
            return;
        }

        // The sub-state is pushed before GetSubGSO, and the instance fetched afterwards is the one
        // configured below.
        Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_DUNGEON_GUIDE_POPUP);
        DungeonGuidePopupState guide = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_DUNGEON_GUIDE_POPUP) as DungeonGuidePopupState;
        guide.ResetQuest();
        // In this mode only the target button takes taps; the anywhere button and all four touch
        // boxes are turned off.
        guide.anywhereButton.enabled = false;

        for (int i = 0; i < 4; ++i)
            guide.touchBoxes[i].enabled = false;

        guide.guideType = GuideType.TOUCHBUTTON;
        guide.indicatorType = type;

        if (type != IndicatorType.NONE)
            guide.indicators[(int)type].gameObject.SetActive(true);

        if (target != null)
        {
            // The target's origin in world space, plus x and y, becomes the button's local
            // position with a fixed z of -30. For example, a target at (100, 50) with x = 0 and y
            // = 20 gives (100, 70, -30).
            Vector3 buttonPos = target.localToWorldMatrix.MultiplyPoint(Vector3.zero);
            guide.targetButton.transform.localPosition = new Vector3(buttonPos.x + x, buttonPos.y + y, -30);

            SpriteBase spriteBase = target.GetComponentInChildren<SpriteBase>();

            // A child sprite larger than 100 square units sizes the button to the target; for
            // example, 120 x 80 = 9600 passes. A missing or smaller sprite falls back to
            // DEFALUT_BUTTON, 250 x 200.
            if (spriteBase != null && spriteBase.width * spriteBase.height > 100)
            {
                guide.targetButton.SetSize(spriteBase.width, spriteBase.height);

                // The collider is resized with the button so the tappable area matches the drawn
                // size.
                BoxCollider collider = guide.targetButton.GetComponent<BoxCollider>();
                if (collider != null)
                {
                    collider.size = new Vector3(spriteBase.width, spriteBase.height, 1);
                }
            }
            else
            {
                guide.targetButton.SetSize(DEFALUT_BUTTON.x, DEFALUT_BUTTON.y);

                BoxCollider collider = guide.targetButton.GetComponent<BoxCollider>();
                if (collider != null)
                {
                    collider.size = new Vector3(DEFALUT_BUTTON.x, DEFALUT_BUTTON.y, 1);
                }
            }
        }
    }


    //주변 아무 곳이나 터치
    public static void SetTouchAnywhereButton(Transform target = null, float x = 0, float y = 0, IndicatorType type = IndicatorType.NONE)
    {
        if (TWChatUI.Instance.isActiveAndEnabled)
            GameUI.Instance.ChattingButton();

        if (type == IndicatorType.FOCUSING_1 || type == IndicatorType.FOCUSING_2)
        {
            SetFocusingButton(target, null, x, y, 0, 0);
            return;
        }

        Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_DUNGEON_GUIDE_POPUP);
        DungeonGuidePopupState guide = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_DUNGEON_GUIDE_POPUP) as DungeonGuidePopupState;
        guide.ResetQuest();

        // The target button is disabled here and only marks the place; the anywhere button stays
        // on and takes the tap.
        guide.targetButton.enabled = false;
        for (int i = 0; i < 4; ++i)
            guide.touchBoxes[i].enabled = false;

        guide.guideType = GuideType.TOUCHANYWHERE;
        guide.indicatorType = type;

        if (type != IndicatorType.NONE)
            guide.indicators[(int)type].gameObject.SetActive(true);

        if (target != null)
        {
            Vector3 buttonPos = target.localToWorldMatrix.MultiplyPoint(Vector3.zero);
            // Only the position is set; the button is not resized, because it takes no taps in
            // this mode.
            guide.targetButton.transform.localPosition = new Vector3(buttonPos.x + x, buttonPos.y + y, -30);
        }

    }


    public static void SetDimOnly( float waitTime, Transform target = null, float x = 0, float y = 0, IndicatorType type = IndicatorType.NONE)
    {
        if (TWChatUI.Instance.isActiveAndEnabled)
            GameUI.Instance.ChattingButton();

        if (type == IndicatorType.FOCUSING_1 || type == IndicatorType.FOCUSING_2)
        {
            SetFocusingButton(target, null, x, y, 0, 0);
            return;
        }

        Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_DUNGEON_GUIDE_POPUP);
        DungeonGuidePopupState guide = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_DUNGEON_GUIDE_POPUP) as DungeonGuidePopupState;
        guide.ResetQuest();

        // All three kinds of input are disabled, so the guide advances from the timer below.
        guide.targetButton.enabled = false;
        guide.anywhereButton.enabled = false;
        for (int i = 0; i < 4; ++i)
            guide.touchBoxes[i].enabled = false;

        guide.guideType = GuideType.ONLYDIM;
        guide.indicatorType = type;

        if (type != IndicatorType.NONE)
            guide.indicators[(int)type].gameObject.SetActive(true);

        if (target != null)
        {
            Vector3 buttonPos = target.localToWorldMatrix.MultiplyPoint(Vector3.zero);
            guide.targetButton.transform.localPosition = new Vector3(buttonPos.x + x, buttonPos.y + y, -30);
        }

        // Locks all game input; after waitTime, UnLock frees it and advances the guide with -1.
        GameUI.Instance.LockInput();
        GameUI.Instance.DelayedAction(UnLock, waitTime);
    }

    /// <summary>
    /// Always uses the TOUCHBOX indicator and, unlike the other Set* methods, has no indicator
    /// parameter and no focusing check; the touch boxes are left enabled and each reports its own
    /// number.
    /// </summary>
    public static void SetTouchTargetButton(Transform target, float x = 0, float y_adj = 0)
    {
        if (TWChatUI.Instance.isActiveAndEnabled)
            GameUI.Instance.ChattingButton();

        Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_DUNGEON_GUIDE_POPUP);
        DungeonGuidePopupState guide = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_DUNGEON_GUIDE_POPUP) as DungeonGuidePopupState;
        guide.ResetQuest();

        guide.targetButton.enabled = false;
        guide.anywhereButton.enabled = false;

        guide.guideType = GuideType.TOUCHBOX;
        guide.indicatorType = IndicatorType.TOUCHBOX;

        guide.indicators[(int)IndicatorType.TOUCHBOX].gameObject.SetActive(true);


        if (target != null)
        {
            Vector3 buttonPos = target.localToWorldMatrix.MultiplyPoint(Vector3.zero);
            // The TouchBoxes group is moved here, offset by x and y_adj; the target button keeps
            // its previous position.
            guide.indicators[(int)IndicatorType.TOUCHBOX].localPosition = new Vector3(buttonPos.x + x, buttonPos.y + y_adj, -30);
        }

    }


    /// <summary>
    /// Shows focus markers in touch-anywhere mode. With one target, the other being null, the
    /// target button moves to it. With two targets, FOCUSING_1 and FOCUSING_2 each move to their
    /// own target and the button returns to the origin.
    /// </summary>
    public static void SetFocusingButton(Transform target1, Transform target2, float x1 = 0, float y1 = 0, float x2 = 0, float y2 = 0)
    {
        if (TWChatUI.Instance.isActiveAndEnabled)
            GameUI.Instance.ChattingButton();

        Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_DUNGEON_GUIDE_POPUP);
        DungeonGuidePopupState guide = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_DUNGEON_GUIDE_POPUP) as DungeonGuidePopupState;
        guide.ResetQuest();

        guide.targetButton.enabled = false;
        for (int i = 0; i < 4; ++i)
            guide.touchBoxes[i].enabled = false;

        guide.guideType = GuideType.TOUCHANYWHERE;
        guide.indicatorType = IndicatorType.FOCUSING_1;

        guide.indicators[(int)IndicatorType.FOCUSING_1].gameObject.SetActive(true);

        if(target1 == null || target2 == null)
        {
            // Whichever target is set is used with offsets x1 and y1; x2 and y2 apply only when
            // both targets are given.
            Transform target = target1 == null ? target2 : target1;
            Vector3 buttonPos = target.localToWorldMatrix.MultiplyPoint(Vector3.zero);
            guide.targetButton.transform.localPosition = new Vector3(buttonPos.x + x1, buttonPos.y + y1, -30);
        }
        else
        {
            guide.indicators[(int)IndicatorType.FOCUSING_2].gameObject.SetActive(true);

            guide.targetButton.transform.localPosition = Vector3.zero;

            Vector3 buttonPos = target1.localToWorldMatrix.MultiplyPoint(Vector3.zero);
            guide.indicators[(int)IndicatorType.FOCUSING_1].localPosition = new Vector3(buttonPos.x + x1, buttonPos.y + y1, -30);

            buttonPos = target2.localToWorldMatrix.MultiplyPoint(Vector3.zero);
            guide.indicators[(int)IndicatorType.FOCUSING_2].localPosition = new Vector3(buttonPos.x + x2, buttonPos.y + y2, -30);
        }
    }


    void ResetQuest()
    {
        // Closes the guide of only the first active source, checked in the order tutorial, quest,
        // story.
        if (TutorialManager.IsTutorialPlaying)
        {
            TutorialManager.CurrentTutorialProcess.CloseGuide();
        }
        else if (TutorialManager.CurrentQuest != null)
        {
            TutorialManager.CurrentQuest.CloseGuide();
        }
        else if (TutorialManager.CurrentStoryProcess != null)
        {
            TutorialManager.CurrentStoryProcess.CloseGuide();
        }
    }


    private void OnTargetButton(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        // Disabling the control at once keeps a second tap from advancing the guide twice.
        targetButton.controlIsEnabled = false;
        TutorialManager.DungeonGuide_Step_Button(-1);
    }


    private void OnAnywhereButton(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        // Taps count only in touch-anywhere mode, which SetTouchAnywhereButton and
        // SetFocusingButton set.
        if(guideType != GuideType.TOUCHANYWHERE)
        {
            return;
        }

        anywhereButton.controlIsEnabled = false;
        TutorialManager.DungeonGuide_Step_Button(-1);
    }


    private void OnTouchButton(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        // All four boxes are disabled together, so the first tap is the only one that counts.
        for (int i = 0; i < 4; ++i)
            touchBoxes[i].controlIsEnabled = false;

        UIButton btn = ptr.targetObj as UIButton;
        // The answer is the number in the tapped box's name: "Button3".Substring(6) is "3", so 3
        // is sent.
        TutorialManager.DungeonGuide_Step_Button(System.Int32.Parse(btn.name.Substring(6)));
    }

    /// <summary>
    /// Uses no popup state; it frees input and advances the guide with -1, as a tap on the target
    /// button does.
    /// </summary>
    static void UnLock()
    {
        GameUI.Instance.UnlockInput();
        TutorialManager.DungeonGuide_Step_Button(-1);
    }
}
