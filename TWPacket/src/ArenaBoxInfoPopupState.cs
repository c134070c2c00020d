/*
 * Runs a reward-box info popup: on start it hides the play-state GUI, shows the info UI, reveals
 * reward entries one to three and hooks the close button, which pops the popup on tap.
 */
using UnityEngine;

public partial class ArenaBoxInfoPopupState : PopupState
{
    Vector2 mCellsize = new Vector2(90, 90);
    Vector2 mGridsize = new Vector2(85, 92);
    Vector2 mScreeIconsize = new Vector2(60, 65);

    public ArenaBoxInfoPopupState() : base() { }
    public override void __n4bf5122f344554c53bde2ebb()
    {
        bStartState = true;
        GameUI.SetActiveGUI_ON_PLAY_STATE(false);
        GameUI.SetVisibleInfoUI(true, true);

        // Each pass calls the int overload, not the pointer handler, to turn on one reward child.
        for (int i = 1; i <= 3; i++)
        {
            UIComponents_onInputEvent(i);
        }

        UIButton closeButton = contents.transform.Find("Close_Button").GetComponent<UIButton>();
        // Paired with the removal in the teardown method, so the button stops calling into this
        // state.
        closeButton.SetInputDelegate(this.UIComponents_onInputEvent);
    }
    public override void __n9d1e0e2d9459d06523ad13e2()
    {
        // 문자열 배치
        Util.SetLocalize(contents.transform, "01Title/Text_title", "Common_GetRewardList", new object[0]);
        Util.SetLocalize(contents.transform, "01Title/Info", "Common_RewardBox", new object[0]);
    }

    public override void __n2b4c342f5433ebe591a1da77() // 일반적인 상태 변경으로 인한 해당 상태를 빠져나갈때
    {
        GameUI.SetActiveGUI_ON_PLAY_STATE(false);
        GameUI.SetVisibleInfoUI(true, true);
    }
    public override void __nbeead77994cf573341ec17b5()
    {
    }

    public override void __ndbc1b4c900ffe48d575b5da5()
    {
    }
    public override void __ne52d9c508c502347344d8c07()
    {
        UIButton closeButton = contents.transform.Find("Close_Button").GetComponent<UIButton>();
        closeButton.RemoveInputDelegate(this.UIComponents_onInputEvent); //생성할때 한 작업들을 모두 되돌린다.
    }
    private void UIComponents_onInputEvent(ref POINTER_INFO ptr)
    {
        // Any event other than a tap is ignored.
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        Game.PopSubGameState(false);
    }

    /// <summary>
    /// Shows reward entry index (1 to 3) of the box.
    /// </summary>
    private void UIComponents_onInputEvent(int index)
    {
        // The child name joins "Reward0" with the index, so index 1 looks up Reward01; if no child
        // has that name, Find returns null and this throws.
        contents.transform.Find(Util.Concat("Reward0", index)).gameObject.SetActive(true);
    }
}
