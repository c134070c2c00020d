/*
 * Shows one day of the beginner bonus and asks the server for it. UpdateCon stores the bonus and
 * maps its server state to a BonusState. It then sets the received mark, the dark frame, the
 * button label and the particle effects to match, and wires the receive button. A tap outside the
 * claimable state only shows a toast; in that state it sends the bonus day to the server.
 */
using UnityEngine;
using GarsaTo;

public partial class ThreeDaysBonusListItemContainer : UIListItemContainer
{
	public float CrystalIconSize = 180.0f;
	public float CrystalBoxIconSize = 180.0f;
	public float TicketIconSize = 180.0f;

	enum BonusState
	{
		NEXT_REWARD,	// 보상이 더 남았다.
		NEXT_LOCK,			// 레벨 제한에 걸림
		NEXT_GET,			// 획득 가능
		ALREADY_GET,		// 이미 받았음.
	}

	BonusState m_state;
	private SupportBeginnerBonus target_bonus;
	
	// 받으면 바뀌어야하는 거 Init
	public void UpdateCon(SupportBeginnerBonus bonus)
	{
		target_bonus = bonus;
		SetState();
		
		GameObject Get = transform.Find("Get").gameObject;
		GameObject black = transform.Find("Button/Frame_Black").gameObject;
		
		GameObject center_loop = transform.Find("ParticleEffect/particle_center_loop").gameObject;
		GameObject center_flare_NextReward = transform.Find("ParticleEffect/particle_center_flare_NextReward").gameObject;
		SpriteText TextReceive = transform.Find("Button/FrameButton_normal/Text_info").GetComponent<SpriteText>();		
		switch( m_state )
		{
			case BonusState.NEXT_REWARD:	// 다음 보상
				Get.SetActive(true);
				black.SetActive(true);
				Util.SetLocalize(TextReceive, "Common_GetReward");
				center_loop.SetActive(false);
				center_flare_NextReward.SetActive(false);
				break;
			case BonusState.NEXT_LOCK:	// 레벨 제한
				Get.SetActive(false);
				black.SetActive(true);
				Util.SetLocalize(TextReceive, "Common_GetReward");
				center_loop.SetActive(false);
				center_flare_NextReward.SetActive(true);
				break;
			case BonusState.NEXT_GET:	// 획득가능
				Get.SetActive(false);
				black.SetActive(false);
				Util.SetLocalize(TextReceive, "Common_GetReward");
				center_loop.SetActive(true);
				center_flare_NextReward.SetActive(false);
				break;
			case BonusState.ALREADY_GET:	// 이미 받음
				Get.SetActive(true);
				black.SetActive(true);
				Util.SetLocalize(TextReceive, "ThreeDaysBonusListItemContainer_Received");
				center_loop.SetActive(false);
				center_flare_NextReward.SetActive(false);
				break;
		}

		transform.Find("Button/FrameButton_normal").GetComponent<UIButton>().SetInputDelegate(OnReceive);
     }

	/// <summary>
	/// The day's bonus as the server answers it: a day still ahead, one that can be taken, one taken.
	/// </summary>
	void SetState()
	{
		// Any state other than 1 or 2, such as 0, maps to NEXT_REWARD, so an unknown value counts
		// as a day still ahead.
		m_state = target_bonus.state == 2 ? BonusState.ALREADY_GET : (target_bonus.state == 1 ? BonusState.NEXT_GET : BonusState.NEXT_REWARD);
	}

    private void OnReceive(ref POINTER_INFO info)
    {
        if (info.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

		// Only NEXT_GET falls through this switch to the request.
		switch(m_state)
		{
		case BonusState.NEXT_REWARD:	// 다음 보상
		case BonusState.NEXT_LOCK:	// 레벨 제한
			GameUI.ToastPopupMessegeWithTextID("ThreeDaysBonusListItemContainer_CannotReceiveReward");
			return;
		case BonusState.ALREADY_GET:	// 이미 받음
			GameUI.ToastPopupMessegeWithTextID("ThreeDaysBonusListItemContainer_AlreadyReceived");
			return;
		}

        // The row is not redrawn here; its look changes only when UpdateCon is called again with
        // new bonus data.
        TWNetResult result = TWNetwork.RequestPacket("TWReqSupportBeginnerBonusAction", target_bonus.bonusDay);
    }
}
