/*
 * Plays a class-up display for a hero, then hands over to the unit detail screen. The show hook
 * hides the play GUI and plays the ClassUpDisplay animation once. It places a small actor, built
 * from instBeforeInfo's resource id, inside that animation and queues idle and taunt clips on it.
 * The per-frame hook pops when the animation ends, or after a press, when the press is released.
 * OnDestroyPopup tears down the actor and animation, then passes instBeforeInfo and
 * titleCachedSize to UnitdetailinfoState, so instBeforeInfo must be set before each push.
 */
using UnityEngine;
using System.Collections.Generic;

public class EvolutionUIPopupState : PopupState
{
    public TWUnitInstance instBeforeInfo;        // This is the character information before evolution.

    /// <summary>
    /// False while the animation alone decides the pop; a press sets it, after which only the
    /// release pops.
    /// </summary>
    private bool twWaitPopState;
    private Animation evolutionAnimation;
    /// <summary>
    /// Passed unchanged to UnitdetailinfoState.InitState on close; nothing in this class fills it.
    /// </summary>
    public Dictionary<string, float> titleCachedSize;

    private UnitActor instMiniRoom_CachedActor;         // Cache the actor used in the mini-room to prevent flickering.

    public override void __n4bf5122f344554c53bde2ebb()
    {
        twWaitPopState = false;

        GameUI.SetActiveGUI_ON_PLAY_STATE(false);
        GameUI.SetVisibleInfoUI(false);

        Transform transPanel = contents.transform;
        Transform classUpDisplay_button = transPanel.Find("ClassUpDisplay");
        Transform evolutionTitle_transform = classUpDisplay_button.Find("01Title/Title_Evolution");
        evolutionTitle_transform.gameObject.SetActive(true);
        Util.SetLocalize(evolutionTitle_transform.transform, "Text", "Common_HeroTranscend", new object[0]);

        evolutionAnimation = classUpDisplay_button.gameObject.animation;
        evolutionAnimation.Stop();
        // WrapMode.Once lets isPlaying turn false when the clip ends, which is what the per-frame
        // hook waits for.
        evolutionAnimation.wrapMode = WrapMode.Once;
        bool isPlaying = evolutionAnimation.Play("ClassUpDisplay");

        // Drops any actor a previous show left before building a new one.
        Game.ClearUnitActor(instMiniRoom_CachedActor);
        instMiniRoom_CachedActor = TWUnitInstance.MakeHeroSmallActorDisplayer(instBeforeInfo.rsc_id, UnitActor.SETTING_TYPE.DEFAULT, true);
        instMiniRoom_CachedActor.transform.parent = evolutionAnimation.transform.Find("03Chracter");
        instMiniRoom_CachedActor.transform.localPosition = new Vector3(0, 0, -8f);  //<- 8 is depth value.

        TPOCharAnimation charAni = instMiniRoom_CachedActor.GetComponentInChildren<TPOCharAnimation>();
        // PlayQueued waits for the clips already playing; idle then runs at quarter speed (a 2 s
        // clip takes 8 s) and taunt is queued after it.
        AnimationState waitState = charAni.animation.PlayQueued(TPOCharAnimation.charAniClipName[(int)TPOCharAnimation.CHAR_ANI_STATE.IDLE_ORIGIN]);
        waitState.speed = 0.25f;
        AnimationState as2 = charAni.animation.PlayQueued(TPOCharAnimation.charAniClipName[(int)TPOCharAnimation.CHAR_ANI_STATE.TAUNT]);
    }

    public override void __ne52d9c508c502347344d8c07()
    {
        // Repeats the hiding done in the show hook each time this hook runs.
        GameUI.SetActiveGUI_ON_PLAY_STATE(false);
        GameUI.SetVisibleInfoUI(false);
    }

    public override void __ndbc1b4c900ffe48d575b5da5()
    {
        if (twWaitPopState == false)
        {
            // Wait for class up animation to finish.
            if (evolutionAnimation.isPlaying == false)
            {
                Game.PopSubGameState();
            }
        }

        // Once twWaitPopState is true the finished animation no longer pops; only the release
        // does.
        if (Input.GetMouseButtonDown(0) == true)
        {
            // A press before the animation ends switches to waiting for the release.
            twWaitPopState = true;
        }
        else
        {
            if (twWaitPopState == true)
            {
                // Pop the Evolution state when the press is released.
                if (Input.GetMouseButtonUp(0) == true)
                {
                    Game.PopSubGameState();
                }
            }
        }
    }

    public void onInitializedControlBoard()
    {
    }

    public override void OnDestroyPopup()
    {
        Game.twSound.StopBGM();
        // Garbage collection.
        if (instMiniRoom_CachedActor != null)
        {
            instMiniRoom_CachedActor.gameObject.SetActive(false);
            Game.ClearUnitActor(instMiniRoom_CachedActor);
            // Nulled so a later show's ClearUnitActor call does not receive this actor again.
            instMiniRoom_CachedActor = null;
        }

        if (evolutionAnimation != null)
        {
            evolutionAnimation.Stop();
            evolutionAnimation = null;
        }

        // The detail screen is set up from the pre-evolution instance, which is still set here
        // because it is nulled only at the end of this method.
        UnitdetailinfoState state = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_VILLAGE_UNITINFO) as UnitdetailinfoState;
        state.InitState(instBeforeInfo, true, titleCachedSize);
        state.TranscendResultPanel.ShowPanel();
        state.SetVisibleCharacter(true);

        // Idle starts at once and stops everything else, then taunt is queued to play once and win
        // is queued to loop.
        AnimationState charAni = state.PlayAni(TPOCharAnimation.CHAR_ANI_STATE.IDLE_ORIGIN, QueueMode.PlayNow, PlayMode.StopAll);
        charAni.wrapMode = WrapMode.Loop;
        charAni = state.PlayAni(TPOCharAnimation.CHAR_ANI_STATE.TAUNT, QueueMode.CompleteOthers, PlayMode.StopSameLayer);
        charAni.wrapMode = WrapMode.Once;
        charAni = state.PlayAni(TPOCharAnimation.CHAR_ANI_STATE.WIN, QueueMode.CompleteOthers, PlayMode.StopSameLayer);
        charAni.wrapMode = WrapMode.Loop;
        // Nulled, so each push must supply a fresh instBeforeInfo.
        instBeforeInfo = null;

        twWaitPopState = false;
    }
}
