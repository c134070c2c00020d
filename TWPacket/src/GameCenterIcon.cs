/*
 * Side icon with a popup of Game Center buttons, kept active only while GameCenterManager reports
 * Game Center as available. When it is available, UpdateState runs the base setup, hides the
 * popup, sets the icon type, and binds the leaderboard, achievements and quests buttons under
 * "Popup", skipping any that are not found. Tapping the icon itself passes to the base popup
 * handling when the user is signed in. Otherwise it turns the popup off and starts a login.
 */
using UnityEngine;

public sealed class GameCenterIcon : SideIconPopup
{
    UIButton board;
    UIButton achievement;
    UIButton quest;

    public GameCenterIcon()
    {
    }

    void CloseButton()
    {
        if (!GameCenterManager.GetGameCenterAvailable())
        {
            gameObject.SetActive(false);
        }
    }

    public override void UpdateState()
    {
        if (!GameCenterManager.GetGameCenterAvailable())
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);

            base.UpdateState();

            // Runs after base.UpdateState, so each refresh leaves the popup hidden.
            HidePopup();

            SetType(IconType.GAMECENTER);

            board = Util.GetChild<UIButton>(transform, "Popup/01Leaderboards");
            if (board != null)
            {
                board.SetInputDelegate(ShowLB);
            }
            achievement = Util.GetChild<UIButton>(transform, "Popup/02Achievements");
            if (achievement != null)
            {
                achievement.SetInputDelegate(ShowAch);
            }
            quest = Util.GetChild<UIButton>(transform, "Popup/03Quests");
            if (quest != null)
            {
                quest.SetInputDelegate(ShowQuest);
            }
        }
    }

    /// <summary>
    /// Each of the three popup button handlers ignores anything but a tap, and on a tap plays the
    /// choose sound before opening its Game Center view. None of them checks tutorial or transition
    /// state.
    /// </summary>
    public void ShowLB(ref POINTER_INFO info)
    {
        if (info.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            //ANNOTATION: Nothing.
        }
        else
        {
            Game.twSound.SE_Play("UI_Button_Choose", false);
            GameCenterManager.ShowLeaderBoard();
        }
    }

    public void ShowAch(ref POINTER_INFO info)
    {
        if (info.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            //ANNOTATION: Nothing.
        }
        else
        {
            Game.twSound.SE_Play("UI_Button_Choose", false);
            GameCenterManager.ShowAch();
        }
    }

    public void ShowQuest(ref POINTER_INFO info)
    {
        if (info.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            //ANNOTATION: Nothing.
        }
        else
        {
            Game.twSound.SE_Play("UI_Button_Choose", false);
            GameCenterManager.ShowQuest();
        }
    }

    public override void HidePopup()
    {
        base.HidePopup();
    }

    public override void OnButtonClicked(ref POINTER_INFO info)
    {
        if (info.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            //ANNOTATION: Nothing.
        }
        else
        {
            // The tutorial and transition checks apply only to the icon tap, not to the popup
            // buttons.
            if (TutorialManager.IsTutorialPlaying)
                return;

            if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_SCENE_LOADING) || Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_SEASON_CROSS_FADE_OUT))
                return;

            // When the user is not signed in, the popup is kept off with PopupOn(false) and login
            // starts instead of the popup opening.
            if (GameCenterManager.IsAuth() == true)
                base.OnButtonClicked(ref info);
            else //ANNOTATION: 로그인이 되어있지 않은 경우 로그인을 한다. 그리고 종료.
            {
                PopupOn(false);
                GameCenterManager.GameCenterLogin();
            }
        }
    }
}
