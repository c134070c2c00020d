/*
 * A side icon that points the player to the next story dungeon not yet cleared, out of seven
 * dungeon events. UpdateState finds the popup text, the shortcut button and the looping particle,
 * and then sets playParticle so that UpdateClipped can stop or start the particle as the icon's
 * clip state changes. Tapping the icon stops the particle and sets the popup text for the first
 * DungeonEventN_2 tutorial not cleared. The shortcut button pushes the world map UI sub-state and
 * pairs it with selecting the matching normal dungeon, index 0 to 6.
 */
using UnityEngine;

public sealed class StorySideIcon:SideIconPopup
{
    /// <summary>
    /// These child components are found by path in UpdateState, so it must run before a tap on
    /// either button reaches code that uses them.
    /// </summary>
    private SpriteText spriteTextPopup;
    private SpriteText spriteTextButton;
    private UIButton buttonButton;
    private ParticleSystem particleSystem;

    /// <summary>
    /// Gates UpdateClipped. It is set to true at the end of UpdateState and cleared by a tap on the
    /// icon, so after a tap, clip changes no longer restart the particle.
    /// </summary>
    private bool playParticle = false;

    UIButton btn;

    /// <summary>
    /// Declared with new rather than override, so a call made through a SideIconPopup reference
    /// runs only the base version. It runs the base update, then finds the children again and
    /// rebinds the shortcut handler on each call.
    /// </summary>
    public new void UpdateState()
    {
        base.UpdateState();

        SetType(IconType.Story_Icon);

        spriteTextPopup = transform.Find("Popup/Text").GetComponent<SpriteText>();
        spriteTextButton = transform.Find("Popup/Button/Text").GetComponent<SpriteText>();

        Util.SetLocalize(spriteTextButton, "StorySideIcon_ShortCut");

        buttonButton = transform.Find("Popup/Button").GetComponent<UIButton>();
        buttonButton.SetInputDelegate(OnShortCutButtonClicked);

        particleSystem = transform.Find("Particle_Loop/Arrrow").GetComponent<ParticleSystem>();

        // Matches the particle to the current clip state at once, without waiting for the next
        // UpdateClipped.
        if (_isClipped)
        {
            particleSystem.Stop();
        }
        else
        {
            particleSystem.Play();
        }

        // Set after the first play or stop. Calling UpdateState again after a tap sets this back
        // to true and plays the particle again.
        playParticle = true;
    }

    public override void UpdateClipped()
    {
        base.UpdateClipped();

        // Once the icon has been tapped, this is false and the particle stays stopped whatever the
        // clip state.
        if (playParticle)
        {
            if (_isClipped)
            {
                particleSystem.Stop();
            }
            //보이고, 파티클 재생 중이 아니면
            else if (!particleSystem.isPlaying && !_isClipped)
            {
                // The isPlaying check leaves a running loop alone when the icon is reported
                // unclipped again.
                particleSystem.Play();
            }
        }
    }

    public override void OnButtonClicked(ref POINTER_INFO info)
    {
        // Only taps are handled; other pointer events are ignored.
        if (info.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        // Village에서만 터치 가능
        if (PlayerInfo.IsLure == false)
        {
            // These blocking checks apply only when IsLure is false. In lure mode the sound, the
            // particle stop and the text update still run, but the base handler does not.
            if (TutorialManager.IsTutorialPlaying == true)
                return;
            else if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_EVENT_BATTLE) == true ||
                Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_DEFENSE_EVENT_BATTLE) == true) // 이벤트 던전
                return;
        }

        Game.twSound.SE_Play("UI_Button_Choose", false);

        // Turns the particle off until UpdateState runs again.
        particleSystem.Stop();
        playParticle = false;

        // Picks the first of seven events whose _2 step is not cleared. For example, if 1_2 and
        // 2_2 are cleared but 3_2 is not, the popup gets the Dungeon3 text. If all seven are
        // cleared, the popup keeps whatever text it already had.
        if(!TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.DungeonEvent1_2))
        {
            Util.SetLocalize(spriteTextPopup, "StorySideIcon_TodoDungeon1Clear");
        }
        else if(!TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.DungeonEvent2_2))
        {
            Util.SetLocalize(spriteTextPopup, "StorySideIcon_TodoDungeon2Clear");
        }
        else if(!TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.DungeonEvent3_2))
        {
            Util.SetLocalize(spriteTextPopup, "StorySideIcon_TodoDungeon3Clear");
        }
        else if(!TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.DungeonEvent4_2))
        {
            Util.SetLocalize(spriteTextPopup, "StorySideIcon_TodoDungeon4Clear");
        }
        else if(!TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.DungeonEvent5_2))
        {
            Util.SetLocalize(spriteTextPopup, "StorySideIcon_TodoDungeon5Clear");
        }
        else if (!TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.DungeonEvent6_2))
        {
            Util.SetLocalize(spriteTextPopup, "StorySideIcon_TodoDungeon6Clear");
        }
        else if (!TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.DungeonEvent7_2))
        {
            Util.SetLocalize(spriteTextPopup, "StorySideIcon_TodoDungeon7Clear");
        }

        if (PlayerInfo.IsLure == false)
            base.OnButtonClicked(ref info);

        // If the popup is still open after the base handler, it is closed here.
        if (_isOpen)
            HidePopup();
    }

    /// <summary>
    /// The handler for the popup's shortcut button, bound in UpdateState. It does nothing in lure
    /// mode.
    /// </summary>
    public void OnShortCutButtonClicked(ref POINTER_INFO info)
    {
        if (info.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        if (PlayerInfo.IsLure == true)
            return;

        // Pushed before the chain runs, so the world map state is entered even when all seven
        // events are cleared and no dungeon is selected.
        Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI);

        // Uses the same order as OnButtonClicked, so the selected dungeon matches the popup text.
        // Event N maps to normal dungeon index N-1; for example, an uncleared DungeonEvent3_2
        // selects index 2.
        if (!TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.DungeonEvent1_2))
        {
            // The first delegate looks up and selects the dungeon. The second is its condition: a
            // check that the world map UI state just pushed is the top sub-state.
            GameUI.Instance.ConditionDelayedAction(
                delegate
                {
                    UINormalDungeon dungeon = UIDungeon.GetGameObject(GarsaTo.Dungeon.DUNGEON_CATEGORY.NORMAL, 0).GetComponent<UINormalDungeon>();
                    dungeon.Select();
                },
                delegate
                {
                    return Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI;
                }
            );
        }
        else if(!TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.DungeonEvent2_2))
        {
            GameUI.Instance.ConditionDelayedAction(
                delegate
                {
                    UINormalDungeon dungeon = UIDungeon.GetGameObject(GarsaTo.Dungeon.DUNGEON_CATEGORY.NORMAL, 1).GetComponent<UINormalDungeon>();
                    dungeon.Select();
                },
                delegate
                {
                    return Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI;
                }
            );
        }
        else if(!TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.DungeonEvent3_2))
        {
            GameUI.Instance.ConditionDelayedAction(
                delegate
                {
                    UINormalDungeon dungeon = UIDungeon.GetGameObject(GarsaTo.Dungeon.DUNGEON_CATEGORY.NORMAL, 2).GetComponent<UINormalDungeon>();
                    dungeon.Select();
                },
                delegate
                {
                    return Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI;
                }
            );
        }
        else if (!TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.DungeonEvent4_2))
        {
            GameUI.Instance.ConditionDelayedAction(
                delegate
                {
                    UINormalDungeon dungeon = UIDungeon.GetGameObject(GarsaTo.Dungeon.DUNGEON_CATEGORY.NORMAL, 3).GetComponent<UINormalDungeon>();
                    dungeon.Select();
                },
                delegate
                {
                    return Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI;
                }
            );
        }
        else if (!TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.DungeonEvent5_2))
        {
            GameUI.Instance.ConditionDelayedAction(
                delegate
                {
                    UINormalDungeon dungeon = UIDungeon.GetGameObject(GarsaTo.Dungeon.DUNGEON_CATEGORY.NORMAL, 4).GetComponent<UINormalDungeon>();
                    dungeon.Select();
                },
                delegate
                {
                    return Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI;
                }
            );
        }
        else if (!TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.DungeonEvent6_2))
        {
            GameUI.Instance.ConditionDelayedAction(
                delegate
                {
                    UINormalDungeon dungeon = UIDungeon.GetGameObject(GarsaTo.Dungeon.DUNGEON_CATEGORY.NORMAL, 5).GetComponent<UINormalDungeon>();
                    dungeon.Select();
                },
                delegate
                {
                    return Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI;
                }
            );
        }
        else if (!TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.DungeonEvent7_2))
        {
            GameUI.Instance.ConditionDelayedAction(
                delegate
                {
                    UINormalDungeon dungeon = UIDungeon.GetGameObject(GarsaTo.Dungeon.DUNGEON_CATEGORY.NORMAL, 6).GetComponent<UINormalDungeon>();
                    dungeon.Select();
                },
                delegate
                {
                    return Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI;
                }
            );
        }
    }
}
