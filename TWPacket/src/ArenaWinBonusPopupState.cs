/*
 * Shows an arena win-bonus popup for a win count and the battle and honor points stored by gxf,
 * which writes those fields onto the shared sub-state instance and then pushes it. The setup hook
 * fills the reward panel, plays a one-shot particle and the "Popup_ArenaBonus" animation, and
 * registers an animation-event routine. That routine swaps to the looping particle and, two
 * seconds later, sets canClose. The per-frame hook closes the popup on a left mouse button
 * release, but only once canClose is true, and the teardown hook stops both particles.
 */
using GarsaTo;
using JsonFx.Json;
using Jurassic;
using Jurassic.Library;
using ProtoBuf;
using UnityEngine;

public class ArenaWinBonusPopupState : PopupState
{
    private int winCount;
    private int battlePoint;
    private int honorPoint;
    /// <summary>
    /// Reset to false at each setup, so a tap during the opening animation and the two-second delay
    /// that follows does nothing.
    /// </summary>
    private bool canClose;

    public ArenaWinBonusPopupState() : base()
    {
    }

    public override void __n4bf5122f344554c53bde2ebb()
    {
        canClose = false;
        isEnableMask = true;
        GameUI.SetActiveGUI_ON_PLAY_STATE(false);
        GameUI.SetVisibleInfoUI(true, true);
        // Only a win count of exactly 7 uses the BattlePoint panel, which shows both battle and
        // honor points. Any other count, for example 5, uses BattlePoint2 and shows battle points
        // alone, so honorPoint is not displayed.
        if (winCount == 7)
        {
            contents.transform.Find("Popup867x378/BattlePoint").gameObject.SetActive(true);
            contents.transform.Find("Popup867x378/BattlePoint2").gameObject.SetActive(false);
            Util.SetLocalize(contents.transform, "Popup867x378/BattlePoint/Text_BattlePoint", TWGoodsTypeInstance.GetTextItemAmount(0, battlePoint, 0, 0));
            Util.SetLocalize(contents.transform, "Popup867x378/BattlePoint/Text_HonorPoint", TWGoodsTypeInstance.GetTextItemAmount(0, honorPoint, 0, 0));
        }
        else
        {
            contents.transform.Find("Popup867x378/BattlePoint").gameObject.SetActive(false);
            contents.transform.Find("Popup867x378/BattlePoint2").gameObject.SetActive(true);
            Util.SetLocalize(contents.transform, "Popup867x378/BattlePoint2/Text_BattlePoint", TWGoodsTypeInstance.GetTextItemAmount(0, battlePoint, 0, 0));
        }
        ParticleSystem onceParticle = contents.transform.Find("Popup867x378/particle_center_once").GetComponent<ParticleSystem>();
        // Stopping before playing restarts the burst from its beginning, even if it was still
        // running from an earlier showing.
        onceParticle.Stop(true);
        onceParticle.Play(true);
        Animation popupAnimation = contents.transform.Find("Popup867x378").animation;
        AniEvent aniEvent = popupAnimation.GetComponent<AniEvent>();
        aniEvent.SetRoutine(() =>
        {
            ParticleSystem loopParticle = contents.transform.Find("Popup867x378/particle_center_loop").GetComponent<ParticleSystem>();
            // The one-shot burst is stopped here in case it is still emitting when the loop takes
            // over.
            onceParticle.Stop(true);
            loopParticle.Stop(true);
            loopParticle.Play(true);
            GameUI.Instance.DelayedAction(() => { canClose = true; }, 2f);
        }, 1, null);
        popupAnimation.wrapMode = WrapMode.Once;
        popupAnimation.Play("Popup_ArenaBonus");
    }

    public override void __n9d1e0e2d9459d06523ad13e2()
    {
        Util.SetLocalize(contents.transform, "Popup867x378/Text_Title", "ArenaWinBonusPopupState_AchievementWins", new object[] { winCount });
    }

    public override void __n4d7b3ef7300acf70c892d832()
    {
        GameUI.SetActiveGUI_ON_PLAY_STATE(false);
        GameUI.SetVisibleInfoUI(true, true);
    }

    public override void __ndbc1b4c900ffe48d575b5da5()
    {
        if (canClose)
        {
            if (Input.GetMouseButtonUp(0))
            {
                Game.PopSubGameState(false);
            }
        }
    }

    public override void __n084fed08b978af4d7d196a74()
    {
    }

    public override void __ne52d9c508c502347344d8c07()
    {
        contents.transform.Find("Popup867x378/particle_center_once").GetComponent<ParticleSystem>().Stop(true);
        ParticleSystem loopParticle = contents.transform.Find("Popup867x378/particle_center_loop").GetComponent<ParticleSystem>();
        loopParticle.Stop(true);
    }

    public static void gxf(int a, int b, int c)
    {
        ArenaWinBonusPopupState state = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_ARENA_WIN_BONUS_INFO_UI) as ArenaWinBonusPopupState;
        // GetSubGSO returns a reusable instance, so the values are written before the push for the
        // hooks to read. Parameter a maps to winCount, b to battlePoint and c to honorPoint.
        state.battlePoint = b;
        state.honorPoint = c;
        state.winCount = a;
        Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_ARENA_WIN_BONUS_INFO_UI);
    }
}
