/*
 * Shows a blocking error popup and quits the application when the player confirms it. The static
 * errMessage picks the text. __n4bf5122f344554c53bde2ebb maps known error codes to text IDs and
 * loads title_str in the user's language. It then fills the title, notice and button of the
 * AbuseWarning object, and any code not in the map falls back to HackErrorState_109.
 * __ndbc1b4c900ffe48d575b5da5 runs that setup only if it has not already run. Entering the state
 * stops every coroutine on Game.Instance.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using GarsaTo;

public class HackErrorState : GameStateObject
{
	private GameObject mHackErrorObject;

	private bool isInitialzed;

	/// <summary>
	/// Maps an error code to a text ID in title_str.
	/// </summary>
	private Dictionary<string, string> mErrorTypeHash = new Dictionary<string, string>();

	public HackErrorState()
	{
	}

	/// <summary>
	/// Read when the popup is built. When it is empty or unknown, the popup shows the generic
	/// HackErrorState_109 text.
	/// </summary>
	public static string errMessage = string.Empty;

	public override IEnumerator __nca358758f6d27e6cf4527293()
	{
		Game.Instance.StopAllCoroutines();
		yield break;
	}

	public override void __n4bf5122f344554c53bde2ebb()
	{
		// Clearing first keeps Add from throwing on a duplicate key when setup runs a second time.
		this.mErrorTypeHash.Clear();
		this.mErrorTypeHash.Add("E0191017", "HackErrorState_100");
		this.mErrorTypeHash.Add("E0191015", "HackErrorState_101");
		this.mErrorTypeHash.Add("E019100B", "HackErrorState_102");
		this.mErrorTypeHash.Add("E0191019", "HackErrorState_103");
		this.mErrorTypeHash.Add("E0191016", "HackErrorState_104");
		this.mErrorTypeHash.Add("E0191018", "HackErrorState_105");
		this.mErrorTypeHash.Add("SERVER_COOKIE_ERROR", "HackErrorState_106");
		this.mErrorTypeHash.Add("E0191013", "HackErrorState_107");
		this.mErrorTypeHash.Add("E0190404", "HackErrorState_108");
		// Hides the Front_BLACK layer of the common UI.
		GameObject gameObject = Util.GetChild<Transform>(GameUI.uiCommonUI, "Front_BLACK").gameObject;
		gameObject.SetActive(false);
		string gcy = UserDataManager.GetCurrentUserData.language;
		TextTable textTable = new TextTable();
		bool flag = textTable.Load("Texts/title_str", gcy, false);
		// The AbuseWarning object must already exist in the scene, because GameObject.Find returns
		// null when it is missing.
		this.mHackErrorObject = GameObject.Find("AbuseWarning");
		this.mHackErrorObject.transform.FindChild("Popup867x378/Text_Title").gameObject.GetComponent<SpriteText>().Text = textTable.GetTextOrEmptyText("txt_error", new object[]
		{
			"|"
		});
		string text = string.Empty;
		// For example, "E0191015" gives "HackErrorState_101", while an empty or unlisted code
		// gives "HackErrorState_109".
		if (!string.IsNullOrEmpty(HackErrorState.errMessage))
		{
			UnityEngine.Debug.LogError("errMessage || " + HackErrorState.errMessage);
			if (this.mErrorTypeHash != null)
			{
				if (this.mErrorTypeHash.ContainsKey(HackErrorState.errMessage))
				{
					text = this.mErrorTypeHash[HackErrorState.errMessage];
				}
				else
				{
					text = "HackErrorState_109";
				}
			}
			else
			{
				text = "HackErrorState_109";
			}
		}
		else
		{
			text = "HackErrorState_109";
		}
		this.mHackErrorObject.transform.FindChild("Popup867x378/Text_Notice").gameObject.GetComponent<SpriteText>().Text = textTable.GetTextOrEmptyText(text, new object[]
		{
			"|"
		});
		// The confirm button is the only way out, because its handler ends the application.
		this.mHackErrorObject.transform.FindChild("Popup867x378/Confirm_Button").gameObject.GetComponent<UIButton>().SetInputDelegate(new EZInputDelegate(this.OnConfirmInput));
		this.mHackErrorObject.transform.FindChild("Popup867x378/Confirm_Button/Text_YES").gameObject.GetComponent<SpriteText>().Text = textTable.GetTextOrEmptyText("txt_confirm", new object[]
		{
			"|"
		});
		// Nothing shown here sets this back to false, so the popup is built at most once per
		// instance.
		this.isInitialzed = true;
	}

	public override void __ndbc1b4c900ffe48d575b5da5()
	{
		if (!this.isInitialzed)
		{
			this.__n4bf5122f344554c53bde2ebb();
		}
	}

	public override void __n084fed08b978af4d7d196a74()
	{
	}

	public override void __ne52d9c508c502347344d8c07()
	{
	}

	public override void __nbeead77994cf573341ec17b5()
	{
	}

	public override void __n2b4c342f5433ebe591a1da77()
	{
	}

	public override void __ne77b9a9ae9e30b0dbdb6f510()
	{
		GameUI.SetCamera__CullingType(GameUI.CAMERA_CULLING_TYPE.VILLAGE);
		GameUI.SetInputCamera__InUIManager(GameUI.CAMERA_INPUT_TYPE.VILLAGE_BATTLE);
	}

	public void OnConfirmInput(ref POINTER_INFO _rPointer)
	{
		// Only a tap quits; other pointer events on the button are ignored.
		if (_rPointer.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		Application.Quit();
	}
}
