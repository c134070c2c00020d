/*
 * Plays the prologue movie as a chain of camera clips, then waits for a touch before recording the
 * prologue tutorial and leaving through the scene-load state. __n4bf5122f344554c53bde2ebb
 * localizes the narration, caches the three backdrops, creates the touch mark and sets state to
 * IDLE. __ndbc1b4c900ffe48d575b5da5 moves state from IDLE through the three WAIT_ANI steps to
 * WAIT_TOUCH, and each step waits for the camera clip started by the step before. Holding the
 * button fast-forwards through Time.timeScale, and __ne52d9c508c502347344d8c07 removes what setup
 * created.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PrologueState : GameStateObject
{
    const string TOUCH_ANI_NAME = "TouchToPlayFast";
    const string TOUCH_FADEON_ANI_NAME = "TouchToPlayFast_Fadeon";
    const string TOUCH_FADEOFF_ANI_NAME = "TouchToPlayFast_Fadeoff";

    public PrologueState()
        : base()
    {
    }

    PROLOGUE_STATE state;

    public override IEnumerator __nca358758f6d27e6cf4527293()
    {
        yield break;
    }

    public override void __n4bf5122f344554c53bde2ebb()
    {
        GameUI.SetVisibleInfoUI(false, true);

        GameObject narration = GameObject.Find("Narration");

        // Children "1" to "7" of Narration get the keys PrologueState_Msg_1 to
        // PrologueState_Msg_7; for example, i = 3 binds child "3" to PrologueState_Msg_3.
        for (int i = 1; i <= 7; ++i)
            Util.SetLocalize(narration.transform.Find("" + i).GetComponent<SpriteText>(), "PrologueState_Msg_" + i);

        AniEvent aniEvent = CameraConfig.Instance.gameObject.AddComponent<AniEvent>();

        // GameObject.Find only returns active objects, so the backdrops are cached here, before
        // the IDLE step deactivates sky_2 and bg_2.
        sky_1 = GameObject.Find("sky_1");
        sky_2 = GameObject.Find("sky_2");
        bg_2 = GameObject.Find("PunirBackground");

        // The mark is created only when absent; teardown destroys it and nulls the field, so each
        // entry gets a fresh mark.
        if (TouchPress == null)
        {
            TouchPress = UnityEngine.Object.Instantiate(Game.contents.Load("Prefabs/Intro_TouchMark", typeof(GameObject)), Vector3.zero, Quaternion.identity) as GameObject;
            TouchPress.transform.parent = GameUI.uiCommonUI.transform;
            TouchPress.transform.localPosition = new Vector3(0, 0, -8000);
            TouchPress.GetComponent<EZScreenPlacement>().enabled = true;
        }

        ActiveTouch(true);

        state = PROLOGUE_STATE.IDLE;
    }

    void ActiveTouch(bool bActive)
    {
        if (TouchPress == null) return;

        if (bActive)
        {
            if (TouchPress.animation.IsPlaying(TOUCH_FADEON_ANI_NAME)) return;
            if (TouchPress.animation.IsPlaying(TOUCH_ANI_NAME)) return;

            TouchPress.animation.Stop();
            // PlayTouch, which starts TOUCH_ANI_NAME, is handed to the mark's AniEvent before the
            // fade-on begins, so the main clip is started from there and not from here.
            TouchPress.GetComponent<AniEvent>().SetRoutine(PlayTouch);
            TouchPress.animation.Play(TOUCH_FADEON_ANI_NAME);
        }
        else
        {
            if (TouchPress.animation.IsPlaying(TOUCH_FADEOFF_ANI_NAME)) return;
            if (!TouchPress.activeSelf) return;

            TouchPress.animation.Stop();
            TouchPress.animation.Play(TOUCH_FADEOFF_ANI_NAME);
        }
    }

    Animation bossAni;

    GameObject sky_1;
    GameObject sky_2;
    GameObject bg_2;
    GameObject TouchPress = null;

    public override void __ndbc1b4c900ffe48d575b5da5()
    {
        // Holding the button hides the mark and runs the game ten times faster; releasing it
        // restores speed 1 and shows the mark. In WAIT_TOUCH, that same release also ends the
        // prologue below.
        if (Input.GetMouseButtonDown(0))
        {
            ActiveTouch(false);

            Time.timeScale = 10.0f;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            ActiveTouch(true);

            Time.timeScale = 1.0f;
        }

        // The step checks are separate ifs, so a step that changes state lets the next check run
        // in the same call. A clip counts as playing right after Play, so no step is skipped.
        if (state == PROLOGUE_STATE.IDLE)
        {
            LoadingUI.instance.HideLoading();

            sky_1.SetActive(true);
            sky_2.SetActive(false);
            bg_2.SetActive(false);

            Game.twSound.Play("2.MASTER_WONDERTACTICS_MovieStory", true);

            bossAni = CameraConfig.Instance.FieldCam.animation;

            // WrapMode.Once makes the clip stop at its end, and that is what the next step's
            // !IsPlaying test waits for.
            bossAni.wrapMode = WrapMode.Once;
            bossAni.Play("moving 1");

            state = PROLOGUE_STATE.WAIT_ANI1;
        }

        if (state == PROLOGUE_STATE.WAIT_ANI1)
        {
            if (!bossAni.IsPlaying("moving 1"))
            {
                sky_1.SetActive(false);
                sky_2.SetActive(true);
                bg_2.SetActive(false);

                bossAni.Stop();
                bossAni.wrapMode = WrapMode.Once;
                bossAni.Play("moving 2");

                state = PROLOGUE_STATE.WAIT_ANI2;
            }
        }

        if (state == PROLOGUE_STATE.WAIT_ANI2)
        {
            if (!bossAni.IsPlaying("moving 2"))
            {
                CameraConfig.Instance.transform.localPosition = new Vector3(0, 0, 0);

                sky_1.SetActive(false);
                sky_2.SetActive(false);
                bg_2.SetActive(true);

                bossAni.Stop();
                bossAni.wrapMode = WrapMode.Once;
                bossAni.Play("moving 3");

                Animation anim = bg_2.transform.Find("3").animation;

                AniEvent aniEvent = anim.GetComponent<AniEvent>();
                // When child "3"'s AniEvent calls this routine, the boss model plays B_summon2
                // once. After a 3.5 delay the camera loops TutorialEarthQuake, and the loop runs
                // until the WAIT_ANI3 delayed action stops bossAni.
                aniEvent.SetRoutine(new System.Action(() =>
                {
                    Animation carl_Bossani = anim.transform.Find("Boss/model/394002").animation;

                    carl_Bossani.Stop();
                    carl_Bossani.wrapMode = WrapMode.Once;
                    carl_Bossani.Play("B_summon2");

                    GameUI.Instance.DelayedAction(() =>
                    {
                        bossAni.wrapMode = WrapMode.Loop;
                        bossAni.Play("TutorialEarthQuake");
                    }, 3.5f);
                }));

                anim.wrapMode = WrapMode.Once;
                anim.Play("UnitEffect");

                state = PROLOGUE_STATE.WAIT_ANI3;
            }
        }

        if (state == PROLOGUE_STATE.WAIT_ANI3)
        {
            if (!bossAni.IsPlaying("moving 3"))
            {
                // State is set before the action is scheduled, so later calls skip this block and
                // the 6.0 delayed action is queued only once.
                state = PROLOGUE_STATE.END_MOVIE;

                GameUI.Instance.DelayedAction(() =>
                {
                    CameraConfig.Instance.transform.localPosition = new Vector3(0, 0, 0);

                    sky_1.SetActive(false);
                    sky_2.SetActive(false);
                    bg_2.SetActive(false);

                    bossAni.Stop();

                    Time.timeScale = 1.0f;

                    AniEvent aniEvent = CameraConfig.Instance.FieldCam.GetComponent<AniEvent>();
                    aniEvent.Prologue_Naration_7__OFF();

                    ActiveTouch(true);
                    state = PROLOGUE_STATE.WAIT_TOUCH;
                }, 6.0f);
            }
        }

        // A touch once the movie is over records the prologue, then the tutorial boss battle starts, or the
        // village when that battle is already cleared.
        if (state == PROLOGUE_STATE.WAIT_TOUCH && Input.GetMouseButtonUp(0))
        {
            // CLEARED is set before the clear request, so another release while the request is
            // pending sends nothing more.
            state = PROLOGUE_STATE.CLEARED;
            TutorialManager.SetTutorialClear(TutorialManager.TutorialType.Prologue, delegate
            {
                if (TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.MaxLevelBattle))
                    SkipPrologue();
                else
                    StartMaxLevelBattle();
            });
        }
    }

    /// <summary>
    /// The null check covers a call that arrives after teardown has destroyed the mark.
    /// </summary>
    void PlayTouch()
    {
        if (TouchPress != null)
        {
            TouchPress.animation.Play(TOUCH_ANI_NAME);
        }
    }

    public override void __n084fed08b978af4d7d196a74()
    {

    }

    /// <summary>
    /// Nulling the field lets the next setup recreate the mark. The AniEvent removed below is the
    /// one setup added to the camera config object.
    /// </summary>
    public override void __ne52d9c508c502347344d8c07()
    {
        TouchPress.animation.Stop();

        UnityEngine.Object.Destroy(TouchPress);
        TouchPress = null;

        UnityEngine.Object.Destroy(CameraConfig.Instance.gameObject.GetComponent<AniEvent>());

        Game.Instance.SetIntervalGameLoopTime(Game.gameIntervalDefaultValue);

        Game.twSound.PlayCurrentBGM();
    }

    public override void __ne77b9a9ae9e30b0dbdb6f510()
    {
        CameraConfig.Instance.ConfigureCam(CameraConfig.CAMERA_GROUP_CONFIG.VILLAGE_CONFIG);
        GameUI.SetCamera__CullingType(GameUI.CAMERA_CULLING_TYPE.BATTLE);
        GameUI.SetInputCamera__InUIManager(GameUI.CAMERA_INPUT_TYPE.BATTLE);
    }

    public override void __nbeead77994cf573341ec17b5()
    {

    }

    public override void __n2b4c342f5433ebe591a1da77()
    {
        
    }

    /// <summary>
    /// Used when the boss battle tutorial is already cleared.
    /// </summary>
    static void SkipPrologue()
    {
        SceneLoadState scene = Game.GetGSO(Game.GAME_STATE.GAMESTATE_SCENE_LOAD) as SceneLoadState;
        scene.TryMoveNextState(Game.GAME_STATE.GAMESTATE_PLAY);
    }

    /// <summary>
    /// Starts the tutorial boss battle (the MaxLevelBattle tutorial) by way of the scene-load state.
    /// </summary>
    public static void StartMaxLevelBattle()
    {
        SceneLoadState scene = Game.GetGSO(Game.GAME_STATE.GAMESTATE_SCENE_LOAD) as SceneLoadState;
        scene.TryMoveNextState(Game.GAME_STATE.GAMESTATE_TUTORIAL_BOSS_BATTLE_START);
    }

    /// <summary>
    /// Declared in the order the movie runs. END_MOVIE covers the wait for the 6.0 delayed action.
    /// </summary>
    enum PROLOGUE_STATE
    {
        IDLE,
        WAIT_ANI1,
        WAIT_ANI2,
        WAIT_ANI3,
        END_MOVIE,
        WAIT_TOUCH,
        CLEARED,
    }
}
