using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Jurassic;
using Jurassic.Library;
using TWPacket;
using GarsaTo;
using dlc_helper;
using UnityEngine;

public partial class NetInitHelper {
	/// <summary>
	/// What num means depends on state. For READY it is the total step count; for
	/// DOWNLOAD_ASSETBUNDLE it is a percentage; otherwise it is the count of steps done.
	/// </summary>
	public delegate void NetInitDelegate(NetInitState state, int num);

	private const string KEY_VERSION = "version";
	private const int DEFAULT_CAPACITY	= 32;
	private const int DEFAULT_PERCENTAGE = 100;
	private const int TOTAL_SHOP_AVAILABLE_CACHE = 19;

	private StringBuilder tmp_sb = new StringBuilder(string.Empty, 64);

	private List<string> post_triggers = new List<string>();
    private Dictionary<string, int> versions;

	private bool getTutorial;
	private bool getLevel;
	private bool getExp;

    private int iProcTotalCount;

	public bool error;

	public NetInitHelper() {
	}
    
	public void AddTrigger (string t) {
		if ( !post_triggers.Contains(t) ) {
			post_triggers.Add(t);
		}
	}

    /// <summary>
    /// Clears every per-run field. A repeated DoInit therefore starts from zero triggers, versions
    /// and step total.
    /// </summary>
    public void Reset() {
        tmp_sb.Remove(0, tmp_sb.Length);

        versions = null;
        getTutorial = false;
        getLevel = false;
        getExp = false;
        error = false;
        post_triggers.Clear();
        iProcTotalCount = 0;
    }

    public void DoInit() {
        Game.twSound.PlayBGM("1.MASTER_WONDERTACTICS_TITLE", true, 1f);
        
        Reset();

        // This class is not a MonoBehaviour, so the routine runs on Game.Instance.
        Game.Instance.StartCoroutine(DoInitRoutine());
    }

    void WriteRequest(string name) {
        // The name must be a type in the TWPacket namespace that implements IRSCSetter. An unknown
        // name makes Type.GetType return null, and CreateInstance then throws.
        IRSCSetter setter = Activator.CreateInstance(Type.GetType("TWPacket." + name)) as IRSCSetter;
        setter.RSCWriteRequestPacket();
    }

    /// <summary>
    /// Yields one frame at a time until the request reports done.
    /// </summary>
    IEnumerator RequestRoutine(string packet) {
        TWNetResult req = TWNetwork.RequestPacket(packet);
        while (!req.bDone) yield return null;
    }

    bool IsUpperAlpha(char c) {
        return c >= 'A' && c <= 'Z';
    }

    bool IsLowerAlpha(char c) {
        return c >= 'a' && c <= 'z';
    }

    IEnumerator DownloadRoutine2(WWW www) {
        NetInitDelegate mUpdate = this.OnUpdateProgress;

        // Polls every 0.1 s and scales progress 0..1 to a percentage, e.g. 0.42 gives 42.
        // Completion itself is not reported here.
        while (!www.isDone) {
            mUpdate(NetInitState.DOWNLOAD_ASSETBUNDLE, (int)(www.progress * DEFAULT_PERCENTAGE));
            yield return new WaitForSeconds(0.1f);
        }
    }

	/// <summary>
	/// READY must be sent first, because it sets the divisor. After Reset the divisor is zero, and
	/// the float division gives Infinity or NaN. With a total of 12, num 3 gives 0.25.
	/// </summary>
	void OnUpdateProgress (NetInitState state, int num) {
        switch (state) {
        default:
            LoadingUI.instance.ShowLoadingProgress();
            LoadingUI.instance.SetLoadingTip(TitleText.enp("msg_getGameData"));
            LoadingUI.instance.SetProgrss (num / (float)iProcTotalCount, 0f);
            break;
        case NetInitState.READY:
            LoadingUI.instance.SetLoadingTip(TitleText.enp("msg_getGameData"));
            iProcTotalCount = num;
            break;
        case NetInitState.DONE:
            LoadingUI.instance.SetProgrss(1f, 0f);
            break;
        case NetInitState.ERROR_CDN_DOWNLOAD:
            // Stays true until the popup's callback runs.
            error = true;
            GameUI.OpenMessagePopup(TitleText.enp("txt_error"), TitleText.enp("CDN_DownloadError"), delegate {
                error = false;
            });
            break;
        case NetInitState.ERROR_CDN_FILEACCESS:
            error = true;
            GameUI.OpenMessagePopup(TitleText.enp("txt_error"), TitleText.enp("CDN_FileIOError"), delegate {
                error = false;
            });
            break;
        }
    }

	/// <summary>
	/// Only DONE acts: it hands control back to the title initializing state.
	/// </summary>
	void OnNext (NetInitState state, int num) {
        switch (state) {
        case NetInitState.READY:
            break;
        case NetInitState.DONE:
            GameinitState gso = Game.GetGSO(Game.GAME_STATE.INITIALIZING_TITLE) as GameinitState;
            gso.OnNetInitDone();
            break;
        }
    }
}
