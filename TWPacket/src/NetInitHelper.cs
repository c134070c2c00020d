/*
 * Loads game data after login in one coroutine. It fetches resource versions, and downloads and
 * caches the WtRSC data when its version changed or the file is missing. It then creates a setter
 * for each named resource and writes its request, and finally sends the four combine requests one
 * after another. Progress and errors go through OnUpdateProgress, which drives the loading UI and
 * opens retry popups, and OnNext, which tells the game-init state when loading is done.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Jurassic;
using Jurassic.Library;
using TWPacket;
using GarsaTo;
using UnityEngine;

public partial class NetInitHelper {
	public delegate void NetInitDelegate(NetInitState state, int num);

	private const string KEY_VERSION = "version";
	private const int DEFAULT_CAPACITY	= 32;
	private const int DEFAULT_PERCENTAGE = 100;
	private const int TOTAL_SHOP_AVAILABLE_CACHE = 19;
	private const string KEY_RSC_VERSION = "rsc_version";
	private const string RSC_FILE_NAME = "/WtRSC.dat";
	private const string RSC_SETTER_PREFIX = "TWReqGetRsc";
	/// <summary>
	/// Sent in this order, each after the previous one finishes; their count is part of the
	/// progress total.
	/// </summary>
	private static readonly string[] COMBINE_REQUESTS = { "TWReqCombineUserInfo", "TWReqCombineUserList", "TWReqCombineObjectList", "TWReqCombineUserState" };

	private StringBuilder tmp_sb = new StringBuilder(string.Empty, 64);

	private List<string> post_triggers = new List<string>();
    private Dictionary<string, int> versions;

	private bool getTutorial;
	private bool getLevel;
	private bool getExp;

    private int iProcTotalCount;

	/// <summary>
	/// Set by the CDN error cases in OnUpdateProgress and cleared when the popup closes; the
	/// download loop waits on it before retrying.
	/// </summary>
	public bool error;

	public NetInitHelper() {
	}
    
	/// <summary>
	/// Duplicate names are ignored; Reset empties the list.
	/// </summary>
	public void AddTrigger (string t) {
		if ( !post_triggers.Contains(t) ) {
			post_triggers.Add(t);
		}
	}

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
        Game.twSound.Play("1.MASTER_WONDERTACTICS_TITLE", true, 1f);
        
        // Runs before the coroutine starts, so versions, the error flag and the step total do not
        // carry over from an earlier run.
        Reset();

        Game.Instance.StartCoroutine(DoInitRoutine());
    }

    /// <summary>
    /// 네트워크 모듈이 이미 있을 때 타이틀에서 다시 부릅니다. 기기 등록부터 다시 합니다.
    /// </summary>
    public void InitHelperStart() {
        HubManager.DeviceRegistered();
    }

    /// <summary>
    /// 기기 등록이 끝나면 불립니다. 콘텐츠(CDN) 확인을 시작하고, 끝나면 타이틀이 로그인을 받습니다.
    /// </summary>
    public void MakeAndRequestHubPacket() {
        Game.contents.LaunchCDNDownload();
    }

    /// <summary>
    /// 게임 데이터 로딩. 리소스 버전을 받고, 바뀐 WtRSC는 CDN_rsc_url에서 내려받아 저장하며, 아니면 저장된 파일을 읽습니다.
    /// 그 다음 버전 목록의 각 리소스를 IRSCSetter로 적용하고, TWReqCombine* 요청으로 계정 데이터를 받습니다.
    /// </summary>
    IEnumerator DoInitRoutine() {
        NetInitDelegate mUpdate = this.OnUpdateProgress;
        NetInitDelegate mNext = this.OnNext;
        int step = 0;

        // Total steps are version, data file, setters and one per combine request: 3 + 4 = 7. Step
        // 2 then shows 2/7 on the bar.
        mUpdate(NetInitState.READY, 3 + COMBINE_REQUESTS.Length);
        mNext(NetInitState.READY, 0);
        // 게임 UI 문구(Texts/UI_str)는 타이틀과 같은 언어로 읽습니다.
        LocalizedText.Load(TitleText.GetLanguage());

        // 리소스 버전.
        TWNetResult verResult = TWNetwork.RequestPacket("TWReqGetRscVersion");
        while (!verResult.process_finished) yield return null;
        // On a failed version request the routine stops here, and OnNext never gets DONE.
        if (!verResult.ReceivedPacketSucceeded) yield break;
        versions = verResult.packet["versions"] as Dictionary<string, int>;
        mUpdate(NetInitState.GET_RSC_VERSION, ++step);

        // 게임 데이터(WtRSC).
        int serverVersion = versions.ContainsKey(KEY_VERSION) ? versions[KEY_VERSION] : 0;
        string rscPath = Strings.GameCachePath.FullPath_ResourceData;
        // The saved version defaults to -1, so a first run always downloads.
        if (PlayerPrefs.GetInt(KEY_RSC_VERSION, -1) != serverVersion || !System.IO.File.Exists(rscPath)) {
            tmp_sb.Remove(0, tmp_sb.Length);
            // Version 12 gives the CDN root + "/12/WtRSC.dat".
            tmp_sb.Append(TWNetwork.Instance.CDN_rsc_url).Append("/").Append(serverVersion).Append(RSC_FILE_NAME);
            string url = tmp_sb.ToString();
            // Repeats until the file is saved. Each download or write error shows a popup, and the
            // next attempt starts only after that popup is closed.
            while (true) {
                WWW www = new WWW(url);
                yield return Game.Instance.StartCoroutine(DownloadRoutine2(www));
                if (string.IsNullOrEmpty(www.error)) {
                    try {
                        // The saved version is recorded only after the file write succeeds; after
                        // a failed write, the next run downloads again.
                        ProtoLoader.SaveToFile(System.IO.Path.GetDirectoryName(rscPath), RSC_FILE_NAME, ProtoLoader.Deserialize<WtRSC>(www.bytes));
                        PlayerPrefs.SetInt(KEY_RSC_VERSION, serverVersion);
                        PlayerPrefs.Save();
                        www.Dispose();
                        break;
                    }
                    catch (System.IO.IOException) {
                        mUpdate(NetInitState.ERROR_CDN_FILEACCESS, step);
                    }
                }
                else {
                    mUpdate(NetInitState.ERROR_CDN_DOWNLOAD, step);
                }
                www.Dispose();
                // 오류 팝업을 닫으면 다시 받습니다.
                while (error) yield return null;
            }
        }
        // Read from disk whether it was just downloaded or already cached.
        Game.Instance.wtRSC = ProtoLoader.LoadFromFile<WtRSC>(rscPath);
        // The login took the level from the exp before the user level table was loaded: it is taken again now.
        UserStat.MyStat.Level = Util.GetLevelFromExperience(UserStat.MyStat.Exp);
        mUpdate(NetInitState.GET_RSC, ++step);

        // 리소스 적용: 버전 이름 "dungeon"은 TWReqGetRscDungeon.
        foreach (string name in versions.Keys) {
            // The "version" entry is the data file's version, so it gets no setter.
            if (name == KEY_VERSION) continue;
            WriteRequest(RSC_SETTER_PREFIX + ToClassName(name));
        }
        // One progress step covers all setters together.
        mUpdate(NetInitState.GET_RSC, ++step);

        // 계정 데이터.
        for (int i = 0; i < COMBINE_REQUESTS.Length; i++) {
            // Each combine request finishes before the next one starts.
            yield return Game.Instance.StartCoroutine(RequestRoutine(COMBINE_REQUESTS[i]));
            mUpdate(NetInitState.GET_USER_DATA, ++step);
        }

        mUpdate(NetInitState.DONE, step);
        mNext(NetInitState.DONE, step);
    }

    /// <summary>
    /// 버전 이름을 클래스 이름 꼴로 바꿉니다. 첫 글자와 '_' 뒤의 소문자를 대문자로 하고 '_'는 뺍니다. "skill_set"은 "SkillSet".
    /// </summary>
    string ToClassName(string name) {
        // Shares tmp_sb with the URL building above, which has already taken its string before any
        // call here.
        tmp_sb.Remove(0, tmp_sb.Length);
        bool upper = true;
        for (int i = 0; i < name.Length; i++) {
            char c = name[i];
            if (c == '_') {
                upper = true;
                continue;
            }
            // Only ASCII a–z are raised, and a leading or doubled '_' adds nothing. "a_1b" gives
            // "A1b", because '1' clears the upper flag.
            if (upper && IsLowerAlpha(c)) {
                c = (char)(c - 'a' + 'A');
            }
            upper = false;
            tmp_sb.Append(c);
        }
        return tmp_sb.ToString();
    }

    void WriteRequest(string name) {
        // An unknown name makes GetType return null, and CreateInstance then throws. A found type
        // that is not an IRSCSetter leaves setter null, so the call below fails.
        IRSCSetter setter = Activator.CreateInstance(Type.GetType("TWPacket." + name)) as IRSCSetter;
        setter.RSCWriteRequestPacket();
    }

    IEnumerator RequestRoutine(string packet) {
        TWNetResult req = TWNetwork.RequestPacket(packet);
        while (!req.process_finished) yield return null;
    }

    bool IsUpperAlpha(char c) {
        return c >= 'A' && c <= 'Z';
    }

    bool IsLowerAlpha(char c) {
        return c >= 'a' && c <= 'z';
    }

    IEnumerator DownloadRoutine2(WWW www) {
        NetInitDelegate mUpdate = this.OnUpdateProgress;

        // Reports the percentage every 0.1 seconds until done; progress 0.42 reports 42.
        while (!www.isDone) {
            mUpdate(NetInitState.DOWNLOAD_ASSETBUNDLE, (int)(www.progress * DEFAULT_PERCENTAGE));
            yield return new WaitForSeconds(0.1f);
        }
    }

	void OnUpdateProgress (NetInitState state, int num) {
        switch (state) {
        default:
            LoadingUI.instance.ShowLoadingProgress();
            LoadingUI.instance.SetLoadingTip(TitleText.GetText("msg_getGameData"));
            // Every state without its own case ends here; the bar gets num divided by the total
            // from READY.
            LoadingUI.instance.SetProgrss (num / (float)iProcTotalCount, 0f);
            break;
        case NetInitState.READY:
            LoadingUI.instance.SetLoadingTip(TitleText.GetText("msg_getGameData"));
            // Stores the step total used by later updates; DoInitRoutine sends READY first.
            iProcTotalCount = num;
            break;
        case NetInitState.DONE:
            LoadingUI.instance.SetProgrss(1f, 0f);
            break;
        case NetInitState.ERROR_CDN_DOWNLOAD:
            error = true;
            // Closing the popup clears error, which lets the retry loop in DoInitRoutine continue.
            GameUI.OpenMessagePopup(TitleText.GetText("txt_error"), TitleText.GetText("CDN_DownloadError"), delegate {
                error = false;
            });
            break;
        case NetInitState.ERROR_CDN_FILEACCESS:
            error = true;
            GameUI.OpenMessagePopup(TitleText.GetText("txt_error"), TitleText.GetText("CDN_FileIOError"), delegate {
                error = false;
            });
            break;
        }
    }

	void OnNext (NetInitState state, int num) {
        switch (state) {
        case NetInitState.READY:
            break;
        case NetInitState.DONE:
            // Only DONE acts here; READY does nothing.
            GameinitState gso = Game.GetGSO(Game.GAME_STATE.GAMESTATE_GAMEINIT) as GameinitState;
            gso.CompleteGameInit();
            break;
        }
    }
}
