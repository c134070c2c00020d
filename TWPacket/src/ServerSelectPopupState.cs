/*
 * Builds a server-choice popup from radio buttons. The current selection goes in slot 1, each
 * other entry of server_list fills slots from 2 upward, and unused slots up to six are hidden.
 * Each button keeps its server number in Data, and releasing a button copies that number into
 * m_SelectedServer. Releasing the select button applies the choice to TWServerManager, pops the
 * server-select substate and sends the title state back to touch-to-start. The second override
 * removes the delegates that the first one attached.
 */
using UnityEngine;


public class ServerSelectPopupState : PopupState
{
	private const int DEFAULT_SERVERS_NUM = 6;

	/// <summary>
	/// Starts at DEFAULT_SERVER, which the select button refuses to apply until another value is
	/// set.
	/// </summary>
	public TWServerManager.SERVER_TYPE m_SelectedServer = TWServerManager.SERVER_TYPE.DEFAULT_SERVER;

	public override void __n4bf5122f344554c53bde2ebb ()
	{
		base.__n4bf5122f344554c53bde2ebb ();
		Transform pTransform;
		SpriteText pText;

		pTransform = contents.transform.Find("04TitleFrame/Text_Title");
		pText = pTransform.GetComponent<SpriteText>();
		pText.Text =  TitleText.GetText("txt_selectServer");

		pTransform = contents.transform.Find("SubTitle_Background/Text_SubTitle");
		pText = pTransform.GetComponent<SpriteText>();
		pText.Text =  TitleText.GetText("msg_select_play_server");
		pTransform = contents.transform.Find("Button/ButtonText_YES");
		pText = pTransform.GetComponent<SpriteText>();
		pText.Text =  TitleText.GetText("txt_select");

		// Slot 1 is kept for the current selection, so other servers start at slot 2. For example,
		// with the list {A, B, C} and B selected, A goes in slot 2 and C in slot 3, leaving index
		// at 4.
		int index = 2;
		for (int i = 0; i < TWServerManager.server_list.Count; ++i)
		{
			// Skips the entry equal to the current selection so it is not listed twice, and no
			// slot number is used up for it.
			if ((int)m_SelectedServer == TWServerManager.server_list[i])
			{
				continue;
			};
			UIRadioBtn pRadioBtn = Util.GetChild<UIRadioBtn>(contents.transform, "ServerList/ServerOption" + index);
			if(pRadioBtn != null)
			{
				pRadioBtn.Data = TWServerManager.server_list[i];
				pRadioBtn.SetInputDelegate(OnSelectServer);
				pRadioBtn.Value = false;
				SpriteText pSpriteText = Util.GetChild<SpriteText>(pRadioBtn.transform, "Text_Option");
				if(pSpriteText != null)
				{
					pSpriteText.Text = TWServerManager.GetServerName((TWServerManager.SERVER_TYPE)TWServerManager.server_list[i]);
				}

				pSpriteText = Util.GetChild<SpriteText>(pRadioBtn.transform, "Text_Time");
				if(pSpriteText != null)
				{
					pSpriteText.Text = TWServerManager.myGetServerCountryTimeString((TWServerManager.SERVER_TYPE)TWServerManager.server_list[i]);
				}
			}

			// Index still advances when a slot object is not found, so that slot number is
			// consumed anyway.
			index++;
		}

		UIRadioBtn pMainRadioBtn = Util.GetChild<UIRadioBtn>(contents.transform, "ServerList/ServerOption1");
		if(pMainRadioBtn != null)
		{
			pMainRadioBtn.Data = (int)m_SelectedServer;
			pMainRadioBtn.SetInputDelegate(OnSelectServer);
			// Only this button starts checked, because every other filled slot was set to false
			// above.
			pMainRadioBtn.Value = true;
			if(pMainRadioBtn != null)
			{
				pMainRadioBtn.Text = TWServerManager.GetServerName(m_SelectedServer);
			}

			SpriteText pSpriteText = Util.GetChild<SpriteText>(pMainRadioBtn.transform, "Text_Time");
			if(pSpriteText != null)
			{
				pSpriteText.Text = TWServerManager.myGetServerCountryTimeString(m_SelectedServer);
			}

		}

		// Hides the slots past the last one filled above. With 4 kinds, slots 5 and 6 are hidden
		// when the current selection is one of them, and slot 6 when it is not.
		for(int i = index; i <= DEFAULT_SERVERS_NUM; i++)
		{
			UIRadioBtn pRadioBtn = Util.GetChild<UIRadioBtn>(contents.transform, "ServerList/ServerOption" + i);
			if(pRadioBtn != null)
			{
				pRadioBtn.gameObject.SetActive(false);
			}
		}

		UIButton pServerSelectButton = contents.transform.Find("Button/Button_Select").GetComponent<UIButton>();
		pServerSelectButton.SetInputDelegate(this.OnSelectButton);
	}
	public override void __ne52d9c508c502347344d8c07 ()
	{
		for(int i = 1; i <= DEFAULT_SERVERS_NUM; i++)
		{
			UIRadioBtn pRadioBtn = contents.transform.Find("ServerList/ServerOption" + i).GetComponent<UIRadioBtn>();
			{
				pRadioBtn.RemoveInputDelegate(OnSelectServer);
			}
		}

		UIButton pServerSelectButton = contents.transform.Find("Button/Button_Select").GetComponent<UIButton>();
		pServerSelectButton.RemoveInputDelegate(OnSelectButton);
	}

	private void OnSelectServer(ref POINTER_INFO ptr)
	{
		// Only release events change the selection, so presses and drags are ignored.
		if( ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE ) return;

		// Casts Data back to the server number that was stored when the slots were filled.
		m_SelectedServer = (TWServerManager.SERVER_TYPE)((int)ptr.targetObj.Data);
	}

	private void OnSelectButton(ref POINTER_INFO ptr)
	{
		if( ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE ) return;
		// Does nothing while no real server has been chosen.
		if( m_SelectedServer == TWServerManager.SERVER_TYPE.DEFAULT_SERVER )
		{
			return;
		};

		TWServerManager.SetSERVER_TYPE(m_SelectedServer);
		// The substate is popped before the title state is told to go back to touch-to-start.
		Game.PopSubGameState(Game.SUB_GAME_STATE.SUBSTATE_SERVER_SELECT_UI, false);

		TitleState pTitleState = Game.GetGSO(Game.GAME_STATE.GAMESTATE_TITLE) as TitleState;
		if( pTitleState != null )
		{
			pTitleState.My_BackToTouchToStart();
		}
	}
}
