/*
 * Shows one helper candidate in a selection list: nickname, level, boss-unit icon, a select mark
 * and a cooldown cover. UpdateData fills the row from a Friend and disables the frame button while
 * the helper's reuse time is still running. A tap on the frame passes the Friend to the callback
 * set by SetButtonCallback. Holding it longer than 0.3 s instead requests the boss unit info and
 * opens its popup. FixedUpdate sets the icon later if the unit had not loaded when the row was
 * filled.
 */
using UnityEngine;

using System;

public sealed class HelperListItemContainer : UIListItemContainer 
{
	private UIDynamicLabel idText = null;
	private SpriteText lvText = null;
	private GameObject rankIcons = null;
	private GameObject selectedObject = null;
	private UnitIcon unitIcon = null;
	private UIButton button = null;
	
	/// <summary>
	/// Receives the row's Friend on tap; while it is null a tap only ends the hold.
	/// </summary>
	private Action<Friend> m_buttonClick = null;

	/// <summary>
	/// Hold tracking: PRESS starts it; a tap, release, release-off, move-off or drag ends it.
	/// </summary>
	private Friend m_pressFriend = null;
	private bool m_bPressed = false;
	private float m_pressTimer = 0.0f;
	
	public void SetButtonCallback(Action<Friend> callback){
		m_buttonClick = callback;
	}
	
	public override void Start(){
		base.Start();
		
		idText = transform.Find("Text_UserID").GetComponent<UIDynamicLabel>();
		selectedObject = transform.Find("Select").gameObject;
		selectedObject.SetActive(false);
		unitIcon = transform.Find("HeroIcon").GetComponent<UnitIcon>();
		button = transform.Find("Frame").GetComponent<UIButton>();
		button.SetInputDelegate(OnButtonClicked);
		lvText = transform.Find("Text_UserLevel").GetComponent<SpriteText>();
		rankIcons = transform.Find("RankIcon").gameObject;

		m_pressFriend = null;
		m_bPressed = false;
		m_pressTimer = 0.0f;
	}
	
	public override void OnDestroy(){
		idText = null;
		selectedObject = null;
		unitIcon = null;
		m_buttonClick = null;
		
		button = transform.Find("Frame").GetComponent<UIButton>();
		button.RemoveInputDelegate(OnButtonClicked);
		button = null;
        
		base.OnDestroy();
	}

	/// <summary>
	/// Adds frame time while the frame is held. Past 0.3 s with a loaded boss unit, it ends the
	/// hold and sends one info request. Without a unit the hold stays on and the check repeats each
	/// frame. The popup opens only if m_pressFriend is still set when the response arrives.
	/// </summary>
	void Update()
	{
		if ( m_bPressed == true )
		{
			m_pressTimer += Time.deltaTime;

			if ( m_pressTimer > 0.3f )
			{
				if ( m_pressFriend.GetBossUnit() != null )
				{
					m_bPressed = false;
					TWNetwork.RequestPacket("TWReqFriendUnitInfo", m_pressFriend.id, m_pressFriend.GetBossUnit().id).callback_DealWithResp = delegate(TWNetResult result) {
						if ( m_pressFriend != null )
						{
							UnitInfoPopupState.ShowDisplay(m_pressFriend.GetBossUnit(), PopupState.PopupPosition.Center, false, null);
						}
					};
				}
			}
		}
	}
    	
    /// <summary>
    /// Once the boss unit exists but the icon is still empty, sets the icon and updates the scroll
    /// list's camera.
    /// </summary>
    void FixedUpdate()
	{
        if (Data != null)
        {
            if (((Friend)Data).id > 0)
            {
                // unit data load check
                if (((Friend)Data).GetBossUnit() != null)
                {
                    if (unitIcon.GetUnit() == null)
                    {
                        SetIcon((Friend)Data);
                        if (GetScrollList() != null)
                        {
                            GetScrollList().UpdateCamera();
                        }
                    }
                }
            }
        }
	}
	
	public void UpdateData(Friend helper){
        // The list fills a row the frame it is made, before its Start has found the parts.
        if (button == null)
            Start();
        Data = helper;
		SetIcon(helper);
		idText.Text = helper.nickname;
		lvText.Text = (Util.Concat("Lv.", helper.m_nLevel.ToString()));
        // Remaining cooldown is last help time plus reuse term minus server time. For example,
        // 1000 + 600 - 1400 = 200 shows the cover with 200 formatted and disables the button; 0 or
        // less hides the cover and enables it.
        long cool = helper.m_lastHelp + GeneralData.GetGeneralData().frd_reuse_term - TWNetwork.EstimatedCurrentServerTime;
        transform.Find("Frame_Disable").gameObject.SetActive(cool > 0);
        ((SpriteText)transform.Find("Frame_Disable/Text_CoolTime").GetComponent(typeof(SpriteText))).Text =
            cool > 0 ? Util.GetTimeString(cool) : string.Empty;
        button.controlIsEnabled = cool <= 0;
	}
	
	private void SetIcon(Friend helper)
	{
		// the unit !
		TWUnitInstance unit = helper.GetBossUnit();	

		// define icon
        unitIcon.SetUnit( unit );
		unitIcon.SetSize( 120, 120 );

		ScanChildren();
	}
	
	public void MarkSelect(bool isShow){
		selectedObject.SetActive(isShow);
	}
	
	private void OnButtonClicked(ref POINTER_INFO info){
		if (info.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			if (m_buttonClick != null){
				m_buttonClick(Data as Friend);
			}

			m_bPressed = false;
			m_pressFriend = null;
		}
		else if ( info.evt == POINTER_INFO.INPUT_EVENT.PRESS )
		{
			m_bPressed = true;
			m_pressFriend = Data as Friend;
			m_pressTimer = 0.0f;
		}
		else if ( info.evt == POINTER_INFO.INPUT_EVENT.RELEASE 
		         || info.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF 
		         || info.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF 
		         || info.evt == POINTER_INFO.INPUT_EVENT.DRAG
		         )
		{
			m_bPressed = false;
			m_pressFriend = null;
		}
	}
	
	/// <summary>
	/// Clears the icon and releases its pooled object.
	/// </summary>
	public void ReleasePoolObject(){
		unitIcon.Clear();
		unitIcon.ReleaseObject();
	}	
}
