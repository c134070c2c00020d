/*
 * Shows the result of powering up one piece of equipment: its icon, name, options, jewel sockets
 * and the gold for the next power-up, plus a success or failure animation. Push stores the
 * equipment on the shared sub-state object and pushes it. The setup override caches every widget
 * by path and fills the display through Refresh. OnPowerupButton checks the gold and sends
 * TWReqEquipmentPowerup. Powerup then runs as a coroutine with the new and previous equipment and
 * moves m_eAniState from PLAYING to ENDING. While the state is PLAYING, further presses of the
 * powerup button are ignored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EquipPowerupDisplayPopupState : PopupState {

	ItemIcon equipIcon;
	SpriteText equipName;
	SpriteText equipLevel;
	SpriteText equipLevelMax;
	/// <summary>
	/// Three rows of option name and value labels, filled in order from the equipment's optionList
	/// by Refresh.
	/// </summary>
	List<NordaZa.Tuple<SpriteText,SpriteText>> powerIdicators = new List<NordaZa.Tuple<SpriteText, SpriteText>>();
	SpriteText afterPowerLabel;
	/// <summary>
	/// Four pairs, one per socket: Item1 is the empty-socket icon and Item2 is the icon of the
	/// jewel held in that socket.
	/// </summary>
	List<NordaZa.Tuple<ItemIcon,ItemIcon>> jewelSocketIndicators = new List<NordaZa.Tuple<ItemIcon, ItemIcon>>();
	
	GameObject powerLabel;
	SpriteText powerValueLabel;

	GameObject optionValues;
	List<GameObject> extraGOs;

	CurrencyText p;

	Animation popupAni;

	TWEquipmentInstance equip;
	bool powerUpSuccess;
	/// <summary>
	/// Set by Powerup to the shape of a newly added socket, or NONE when the socket count did not
	/// grow.
	/// </summary>
	GarsaTo.Jewel.JEWEL_SHAPE jewelSlotChanged;
	int addedOptionCount;
	int powerChangedOptionCount;
	
	
	public EquipPowerupDisplayPopupState() : base() {
	}

	public bool m_IsLocked;

	// Set by the equipment tutorial while it drives the powerup button.
	public bool isTutorial;
	
	public ANIMATION_STATE m_AniState {
		get { return m_eAniState; }
	}
	
	public enum ANIMATION_STATE {
		INTRO,
		PLAYING,
		ENDING,
	}
	
	ANIMATION_STATE m_eAniState;
	
	public static void Push( TWEquipmentInstance equipment ) {
		EquipPowerupDisplayPopupState p = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_EQUIP_POWERUP_DISPLAY_UI) as EquipPowerupDisplayPopupState;		
		p.equip = equipment;
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_EQUIP_POWERUP_DISPLAY_UI);
	}

	/// <summary>
	/// Caches the popup's widgets, hides the option info and condition rows, starts the looping
	/// idle animation, hides the result labels and wires both buttons. Refresh at the end reads
	/// equip, so equip must already be set, as Push does.
	/// </summary>
	public override void __n4bf5122f344554c53bde2ebb() {
		m_IsLocked = false;

		this.m_eAniState = ANIMATION_STATE.INTRO;
		this.extraGOs = new List<GameObject>();
		
		this.equipIcon = contents.transform.Find("EquipPowerupDisplay/05Equip/Equip").GetComponent<ItemIcon>();
		this.equipName = contents.transform.Find("EquipPowerupDisplay/07Right_Info/01EquipInfoBox/01Text_Name").GetComponent<SpriteText>();

		optionValues = contents.transform.Find("EquipPowerupDisplay/07Right_Info/01EquipInfoBox/ExpectInfo").gameObject;
		
		powerIdicators.Add(
			new NordaZa.Tuple<SpriteText,SpriteText>(
				optionValues.transform.Find("02Text_Option01").GetComponent<SpriteText>(),
				optionValues.transform.Find("02Text_Option01_Number").GetComponent<SpriteText>()
			));
		powerIdicators.Add(
			new NordaZa.Tuple<SpriteText,SpriteText>(
				optionValues.transform.Find("02Text_Option02").GetComponent<SpriteText>(),
				optionValues.transform.Find("02Text_Option02_Number").GetComponent<SpriteText>()
			));
		powerIdicators.Add(
			new NordaZa.Tuple<SpriteText,SpriteText>(
				optionValues.transform.Find("02Text_Option03").GetComponent<SpriteText>(),
				optionValues.transform.Find("02Text_Option03_Number").GetComponent<SpriteText>()
			));
		this.afterPowerLabel = optionValues.transform.Find("02Text_Option01_After").GetComponent<SpriteText>();
		
		// Socket objects are named with suffixes 1 to 4, giving exactly four pairs in socket
		// order.
		for( int i = 1; i <= 4; i++ ) {			
			jewelSocketIndicators.Add(new NordaZa.Tuple<ItemIcon, ItemIcon>(
				optionValues.transform.Find("EmptySocket" + i).GetComponent<ItemIcon>(),
				optionValues.transform.Find("Socket" + i).GetComponent<ItemIcon>()
			));
		}

		powerValueLabel = optionValues.transform.Find("03Text_OptionInfo/Text").GetComponent<SpriteText>();
		powerLabel = optionValues.transform.Find("03Text_OptionCondition/Text").gameObject;
		powerValueLabel.Text = string.Empty;
		powerLabel.GetComponent<SpriteText>().Text = string.Empty;
		
		GameObject powerInfo = optionValues.transform.Find("03Text_OptionInfo").gameObject;
		GameObject powerCond = optionValues.transform.Find("03Text_OptionCondition").gameObject;
		
		powerInfo.gameObject.SetActive( false );
		powerCond.gameObject.SetActive( false );

		this.extraGOs.Add( powerCond );
		this.extraGOs.Add( powerInfo );
		
		this.p = this.contents.transform.Find("EquipPowerupDisplay/07Right_Info/03PowerUp_Button/CurrencyText").GetComponent<CurrencyText>();
		// The legacy Animation component on the popup root plays both the idle loop and the result
		// clips.
		this.popupAni = this.contents.transform.Find("EquipPowerupDisplay").gameObject.animation;
		this.popupAni.wrapMode = WrapMode.Loop;
		this.popupAni.Stop();

		this.popupAni.Play("EquipEquipPowerup_Loop");

		SetActive(false);

		this.contents.transform.Find("EquipPowerupDisplay/07Right_Info/03PowerUp_Button").GetComponent<UIButton>().SetInputDelegate(OnPowerupButton);
		this.contents.transform.Find("EquipPowerupDisplay/07Right_Info/02Cancel_Button").GetComponent<UIButton>().SetInputDelegate(CloseButtonDelegate);
		Refresh();
	}

	/// <summary>
	/// Gold of the shown equipment's next power-up.
	/// </summary>
	int PowerupCost {
		get { return GeneralData.GetEquipmentPowerupCost(this.equip.GradeN, this.equip.powerupLevel); }
	}

	/// <summary>
	/// Shows the equipment: its icon, name, options and sockets, and the gold of its next power-up.
	/// </summary>
	void Refresh() {
		this.equipIcon.SetItem(null);
		this.equipIcon.SetItem(this.equip);
		this.equipName.Text = this.equip.displayName;
		for( int i = 0; i < powerIdicators.Count; i++ ) {
			// A row past the end of optionList, or an option whose function is NONE, leaves both
			// labels empty. With two options, for example, the third row is blank.
			EquipmentOption option = ( i < this.equip.optionList.Count ) ? this.equip.optionList[i] : null;
			bool shown = option != null && option.function != EquipmentOption.OPTION_FUNCTION_TYPE.NONE;
			powerIdicators[i].Item1.Text = shown ? LocalizedText.GetText(EquipmentOption.GetUiText(option.function)) : string.Empty;
			// Rate options show a percent sign, so a value of 5 shows as "+5%" for a rate option
			// and "+5" for any other.
			powerIdicators[i].Item2.Text = shown ? string.Format(EquipmentOption.IsRate(option.function) ? "+{0}%" : "+{0}", option.value) : string.Empty;
		}
		for( int i = 0; i < jewelSocketIndicators.Count; i++ ) {
			TWJewelInstance jewel = this.equip.GetJewelInstance(i);
			// The empty frame shows only for an existing socket that holds no jewel. With
			// socketCount 2 and a jewel in socket 0, row 0 shows the jewel, row 1 shows an empty
			// frame, and rows 2 and 3 show nothing.
			jewelSocketIndicators[i].Item1.gameObject.SetActive( i < this.equip.socketCount && jewel == null );
			jewelSocketIndicators[i].Item2.gameObject.SetActive( jewel != null );
			jewelSocketIndicators[i].Item2.SetItem(jewel);
		}
		this.p.SetCost(GarsaTo.TWGoodsType.Type.GOLD, PowerupCost, 28, string.Empty);
	}

	/// <summary>
	/// Sets the localized texts of the powerup button, the title and the jewel socket label.
	/// </summary>
	public override void __n9d1e0e2d9459d06523ad13e2() {
		Util.SetLocalize( this.contents.transform, "EquipPowerupDisplay/07Right_Info/03PowerUp_Button/Text", "Common_PowerUp", new object[0]);
		Util.SetLocalize( this.contents.transform, "EquipPowerupDisplay/01Text_EquipCacha/00Title/01Text", "EquipPowerupDisplayPopupState_PowerUpEquipment", new object[0]);
		Util.SetLocalize( this.contents.transform, "EquipPowerupDisplay/07Right_Info/01EquipInfoBox/ExpectInfo/02Text_Option04", "Common_JewelSocket", new object[0]);
	}
	
	public override void __ndbc1b4c900ffe48d575b5da5() {
	}
	
	public override void __ne52d9c508c502347344d8c07() {
	}

	/// <summary>
	/// Must be run as a coroutine. Setting PLAYING first blocks OnPowerupButton until the 1.2
	/// second wait ends and the state becomes ENDING.
	/// </summary>
	public IEnumerator Powerup(TWEquipmentInstance equipment, TWEquipmentInstance preEquipment, bool success) {
		this.m_eAniState = ANIMATION_STATE.PLAYING;

		this.equip = equipment;
		this.powerUpSuccess = success;
		// The display is refreshed to the new equipment before the result animation starts.
		Refresh();
		this.jewelSlotChanged = GarsaTo.Jewel.JEWEL_SHAPE.NONE;
		this.addedOptionCount = 0;
		this.powerChangedOptionCount = 0;

		// When a socket was added, the new socket is the last one, at index socketCount - 1.
		if( equipment.socketCount > preEquipment.socketCount ) {
			this.jewelSlotChanged = equipment.GetSocketShape( equipment.socketCount - 1 );
		}

		// When the option count grew, the index of the last option is stored; going from 2 to 3
		// options stores 2.
		if( equipment.equipmentOptionCount > preEquipment.equipmentOptionCount ) {
			this.addedOptionCount = equipment.equipmentOptionCount - 1;
		} else {
			// Otherwise the index of the first option, starting at 1, whose function differs from
			// before is stored. Both optionLists must hold at least equipmentOptionCount entries.
			for( int i=1; i<equipment.equipmentOptionCount; ++i ) {
				if( equipment.optionList[i].function != preEquipment.optionList[i].function ) {
					this.powerChangedOptionCount = i;
					break;
				}
			}
		}

		// Registers EffectFX with the popup animation's AniEvent component, so the label effect is
		// replayed from that component.
		AniEvent animEvent = popupAni.GetComponent<AniEvent>();
		animEvent.SetRoutine( delegate() {
			EffectFX();
		});

		// The idle loop is stopped and the wrap mode switched to Once, so the result clip plays a
		// single time before the result labels are shown.
		this.popupAni.Stop();
		this.popupAni.wrapMode = WrapMode.Once;
		SetActive(true);
		
		if( this.powerUpSuccess ) {
			this.contents.transform.Find("EquipPowerupDisplay/Result/Text_Success").GetComponent<SpriteText>().Text = LocalizedText.GetText("Common_PowerUpSuccess");
			this.popupAni.Play("EquipEquipPowerup_on_Good");
		} else {
			this.contents.transform.Find("EquipPowerupDisplay/Result/Text_Failure").GetComponent<SpriteText>().Text = LocalizedText.GetText("Common_PowerUpFail");
			this.popupAni.Play("EquipEquipPowerup_on_Bad");
		}
		
		yield return new WaitForSeconds(1.2f);
		// Only PLAYING blocks the button, so ENDING lets the player power up again.
		this.m_eAniState = ANIMATION_STATE.ENDING;
	}

	/// <summary>
	/// Before popping, calls the hero pub popup's returnHandler once with null and then clears it.
	/// The handler must be set, or this call throws.
	/// </summary>
	void CloseButtonDelegate( ref POINTER_INFO ptr ) {
		if( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP ) return;

		if( this.m_IsLocked ) return;
		
		HeroPubUIPopupState heroPubState = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI) as HeroPubUIPopupState;
		heroPubState.returnHandler( null );
		heroPubState.returnHandler = null;
		
		Game.PopSubGameState(false);
	}

	/// <summary>
	/// Shows or hides the result labels, which the powerup animation brings in.
	/// </summary>
	void SetActive( bool active ) {
		this.contents.transform.Find("EquipPowerupDisplay/Result").gameObject.SetActive( active );
	}

	/// <summary>
	/// Asks the server to power up the shown equipment. TWReqEquipmentPowerup's answer plays the result
	/// through Powerup. A press while locked or while a result plays does nothing, and one without
	/// the gold opens the shop prompt.
	/// </summary>
	public void OnPowerupButton( ref POINTER_INFO ptr ) {
		if( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP ) return;

		if( this.m_IsLocked || this.m_eAniState == ANIMATION_STATE.PLAYING ) return;

		// Without the gold, the player is offered the shop instead.
		if( UserStat.MyStat.Gold < PowerupCost ) {
			GameUI.OpenMessageTwoButtonPopupWithTextID("Common_Notice", "Common_GuideNeedGold", "Common_No", "Common_Yes", GoldButton, null);
			return;
		}

		// The request carries only the equipment id; the result is shown only when Powerup is run
		// with the answer.
		TWNetwork.RequestPacket("TWReqEquipmentPowerup", this.equip.id);
	}

	/// <summary>
	/// Passed as a callback of the gold prompt and opens the gold tab of the shop.
	/// </summary>
	static void GoldButton() {
		GameUI.Instance.OpenShop_GoldTap_Button();
	}

	/// <summary>
	/// Stopping the clip first makes it restart from the beginning even if it is still playing.
	/// </summary>
	void EffectFX() {
		this.afterPowerLabel.animation.Stop();
		this.afterPowerLabel.animation.Play("Artifact_Upgrade");
	}
}
