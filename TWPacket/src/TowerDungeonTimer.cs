/*
 * Shows the time left until the tower reset on the child "Time" text and refreshes it once a
 * second. When the reset time passes, the timer stops, requests the tower state from the server,
 * and on success has the tower UI popup show it.
 */
using UnityEngine;
using System.Collections;

public sealed class TowerDungeonTimer : MonoBehaviour 
{
	SpriteText txtTimer = null;

	void Start()
	{
		this.txtTimer = transform.Find("Time").GetComponent<SpriteText>();
	}

	public void StartTimer() 
	{
		this.InvokeRepeating("UpdateTimer", 0.0f, 1.0f);
	}

	public void StopTimer()
	{
		this.CancelInvoke("UpdateTimer");
	}

	void UpdateTimer()
	{
		// A reset time of 0 means none is known: the timer keeps running but draws nothing.
		if (GeneralData.GetGeneralData().towerResetTime == 0L)
			return;

		if( GeneralData.GetGeneralData().towerResetTime - TWNetwork.EstimatedCurrentServerTime <= 0L )
		{
			StopTimer();
			StartCoroutine( StartTowerState() );
		}
		else
		{
			Util.SetLocalize( txtTimer, "Common_PreLeft", Util.GetTimeString( GeneralData.GetGeneralData().towerResetTime - TWNetwork.EstimatedCurrentServerTime, false ) );
		}
	}
	
	public IEnumerator StartTowerState()
	{
		TWNetResult packet = TWNetwork.RequestPacket("TWReqTowerState");

		// Polls once per frame until the request finishes; a failed request shows nothing.
		while (false == packet.process_finished)
		{
			yield return null;
		}

		if( true == packet.ReceivedPacketSucceeded )
		{
			TowerOfTreasureUIPopupState towerPopup = Game.GetSubGSO( Game.SUB_GAME_STATE.SUBSTATE_TOWER_OF_TREASURE_UI ) as TowerOfTreasureUIPopupState;

			towerPopup.ShowTowerState();
		}
	}
	
}
