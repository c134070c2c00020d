/*
 * Shows the level-up popup with the player's new level and runs a caller-supplied action when it
 * closes. Go stores the action, pushes the state and sets the reach-level flags. Setup fills in
 * the level text and starts the animations. A tap after the intro animation ends pops the state,
 * and teardown hides the root and runs the stored action once.
 */
using UnityEngine;

public class LevelUpPopupState : PopupState
{
	Transform root;
    GameObject goodJob;
    System.Action onStateActive;
	
	public static void Go(System.Action onClosePopup)
	{
		LevelUpPopupState popup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_LEVEL_UP) as LevelUpPopupState;
        // The callback is stored before the push, and teardown invokes it without a null check.
        popup.onStateActive = onClosePopup;
		
		StarterRewardPopupState.CheckStarterReward();
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_LEVEL_UP);
		Game.twSound.SE_Play("PopUpLevelUp", false);
		// Levels 3, 10, 15 and 20 set one flag, and levels 30 to 50 in steps of 5 set the other;
		// any other level leaves both unchanged.
		if ((UserStat.MyStat.Level == 3) || (UserStat.MyStat.Level == 10)
         || (UserStat.MyStat.Level == 15) || (UserStat.MyStat.Level == 20))
		{
			Game.isFirstReachLevel3_10 = true;
		}
		
		if ((UserStat.MyStat.Level == 30) || (UserStat.MyStat.Level == 35) 
         || (UserStat.MyStat.Level == 40) || (UserStat.MyStat.Level == 45)
         || (UserStat.MyStat.Level == 50))
		{
			Game.isFirstReachLevel30_50 = true;
		}
			
		PartyTrackManager.SendPartyTrackEventLevelUp();
		
		return ;
	}
	
	public override void __n4bf5122f344554c53bde2ebb ()
	{
        stateShutterBlack = true;
		root = contents.transform;
		UserStat uStat = UserStat.MyStat;
		int lv = uStat.Level;
		SpriteText text = root.Find("02Frame").Find("01Text_UserLevel").gameObject.GetComponent<SpriteText>();
		text.Text = lv.ToString();

        // Every child particle system is stopped, cleared and restarted, so each one plays from
        // the beginning.
        ParticleSystem[] particleSystems = root.gameObject.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem particleSystem in particleSystems)
        {
            particleSystem.Stop();
            particleSystem.Clear();       
            particleSystem.Play();
        }
		
        Animation Ani = root.animation;
        // The intro plays first and the loop is queued to follow it.
        bool result = Ani.Play("UserLevelUP_ON");
        AnimationState loop = Ani.PlayQueued("UserLevelUP_Loop");
	}
	
	public override void __n2b4c342f5433ebe591a1da77 ()
	{
	}
	
	public override void __ne52d9c508c502347344d8c07 ()
	{		
		root.gameObject.SetActive(false);
        onStateActive.Invoke();
        onStateActive = null;
	}
	
	public override void __ndbc1b4c900ffe48d575b5da5 ()
	{	
		if (Input.GetMouseButtonUp(0))
		{	
			Animation Ani = root.animation;
            // Taps are ignored while the intro is playing.
            if (Ani.IsPlaying("UserLevelUP_ON"))
			{
				return ;
			}
			
            Game.PopSubGameState();
		}
		
		return ;
	}

	// Player level at the last check; a higher level on the next check is a level-up.
	static int s_checkedLevel = 0;

	/// <summary>
	/// After a battle: when the player's level rose since the last check, the level-up popup opens
	/// and onDone runs when it closes; otherwise onDone runs at once.
	/// </summary>
	public static void CheckLevelUpAndShowLevelUpPopupState(System.Action onDone)
	{
		int level = UserStat.MyStat.Level;
		// A stored level of 0 means no earlier check, so the first call only records the level. A
		// first call at 5 records 5 with no popup, and a later call at 6 opens it.
		bool levelUp = s_checkedLevel != 0 && level > s_checkedLevel;
		s_checkedLevel = level;
		if (levelUp)
		{
			Go(onDone);
			return;
		}
		onDone();
	}
}
