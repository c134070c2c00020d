/*
 * Runs the client's request queue to the game server one packet at a time, and keeps a clock
 * estimate synced from server timestamps. Callers build a request with RequestPacket, which stamps
 * common header fields, lets a TWPacket protocol class fill the request data and enqueues the
 * packet. Update then starts the head packet and polls it. On reply, Update routes the retdata to
 * the protocol class named by the response api. The static queue, ProcessingPacket and
 * FailedPacket hold the pipeline state, while server_Sequence and sent_Sequence count packets
 * built and completed. Server errors go to HandlerFromServerError, and a failed send raises a
 * retry-or-logout popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Jurassic;
using Jurassic.Library;
using GarsaTo;

public sealed partial class TWNetwork : MonoBehaviour
{
    /// <summary>
    /// Values are cast straight from the int returned by the activity's checkNetworkState, so 0 is
    /// NONE, 1 CELLULAR and 2 WIFI.
    /// </summary>
    public enum NETWORK_STATE
    {
        NONE,
        CELLULAR,
        WIFI
    }

    public enum RESULT
    {
        SUCCESS,
        FAIL
    }

    public const string aes_key = "PLACEHOLDER_KEY_";

    public static PacketSecurity packetSec = new PacketSecurity();
    public static TimeZoneInfo timezone_server = null;
    public static int server_time = 0;
    public static int systemtime_last_get_servertime = 0;
    public static string server_sid = string.Empty;
    /// <summary>
    /// server_Sequence counts packets built by MakePacket and is pre-incremented, so the first
    /// packet gets seq 1; sent_Sequence counts packets that Update has completed and dequeued.
    /// </summary>
    public static int server_Sequence = 0;
    public static int sent_Sequence = 0;
    public string uid;
    public string did;
    public bool isDidChanged;
    public static string AppStoreReviewURL = "http://m.store-review.example/b?i=9400&g=9399&gc=9401";
    public static string ShopPolicyURL = "http://terms.store-review.example/terms/policy/view/M31";

    /// <summary>
    /// The head of the queue is the packet in flight: Update peeks it to start it, and dequeues it
    /// only after its response is handled.
    /// </summary>
    public static Queue<TWNetResult> PacketQueue = new Queue<TWNetResult>();
    public static TWNetResult ProcessingPacket = null;
    /// <summary>
    /// While this is non-null, Update stops processing the queue and shows the retry popup instead.
    /// </summary>
    public static TWNetResult FailedPacket;
    public static List<GameObject> buildRequestingObjectList = new List<GameObject>();

    public int update_code;
    public string xignSeed;
    public string latest_version_url;
    public string CDN_contents_root_url;
    public string CDN_rsc_url;

    private static TWNetwork instance;

    public static TWNetwork Instance
    {
        get
        {
            // Looked up once with FindObjectOfType and cached; if no TWNetwork is in the scene it
            // stays null and is searched again on the next call.
            if (instance == null)
            {
                instance = GameObject.FindObjectOfType(typeof(TWNetwork)) as TWNetwork;
            }

            return instance;
        }
    }

    public static bool IsExistNetErrorAlertPopup
    {
        get
        {
            if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_NETWORK_ERROR_ALERT))
	        {
                return true;
		}
            return false;
        }
    }

    public static NETWORK_STATE NetworkState
    {
        get
        {
            int num = 0;
            // Asks the current Android activity through JNI, so the result depends on that
            // activity exposing an int-returning checkNetworkState method.
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject androidJavaObject = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            num = androidJavaObject.Call<int>("checkNetworkState", new object[0]);
                
            return (NETWORK_STATE)num;
        }
    }

    public static void ClearPacketAndQueue()
    {
        // Drops the in-flight, queued and failed packets together, so Update finds nothing to
        // process on its next frame.
        ProcessingPacket = null;
        PacketQueue.Clear();
        FailedPacket = null;
    }

    public IEnumerator coroutine_CheckSecurityCoroutine;

    /// <summary>
    /// Runs the startup checks in a fixed order: country, seed, version. After each request it
    /// waits until the packet finishes, until it has succeeded, and until no network error alert is
    /// stacked. A request that does not succeed leaves the coroutine parked on that packet's
    /// ReceivedPacketSucceeded.
    /// </summary>
    public IEnumerator CheckSecurityCoroutine()
    {
        TWNetResult packetResult = RequestPacket("TWReqCheckCountry");
        while (packetResult.process_finished == false)
        {
            yield return null;
        }
        while (packetResult.ReceivedPacketSucceeded == false)
        {
            yield return null;
        }
        while (IsExistNetErrorAlertPopup == true)
        {
            yield return null;
        }

        // Only after the country check, the coroutine also waits while the app-store review
        // sub-state is stacked before it requests the seed.
        while (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_APPSTORE_REVIEW))
        {
            yield return null;
        }

        packetResult = RequestPacket("TWReqGetXigncodeSeed");
        while (packetResult.process_finished == false)
        {
            yield return null;
        }
        while (packetResult.ReceivedPacketSucceeded == false)
        {
            yield return null;
        }
        while (IsExistNetErrorAlertPopup == true)
        {
            yield return null;
        }

        // 버전 체크.
        packetResult = RequestPacket("TWReqCheckVersion");
        while (packetResult.process_finished == false)
        {
            yield return null;
        }
        while (packetResult.ReceivedPacketSucceeded == false)
        {
            yield return null;
        }
        while (IsExistNetErrorAlertPopup == true)
        {
            yield return null;
        }

        // Cleared on completion so code holding this field can tell that the check sequence has
        // ended.
        coroutine_CheckSecurityCoroutine = null;

        yield break;
    }

    //*****************************************************
    //*****************************************************
    //*****************************************************
    //
    //   server time = 마지막으로 체크한 서버 시간.
    //  systemtime_last_get_servertime = 마지막으로 체크한 서버시간이랑 매칭되는 클라 시간(초단위)
    //  EstimatedCurrentServerTime = 현재 대략적인 서버 시간, 
    //
    //*****************************************************
    //*****************************************************
    //*****************************************************

    //현재 대략적인 서버 시간
    public static long EstimatedCurrentServerTime
    {
        get
        {
            // Worked example: server_time 1000 is stored at realtime 50.4, floored to 50. At
            // realtime 80.7 the floor is 80, giving 1000 + 30 = 1030, and then the
            // Util.LocalTimeZoneOffset value is added. Resolution is whole seconds because both
            // times are floored.
            return (long)server_time +
                    (Mathf.FloorToInt(Time.realtimeSinceStartup) - systemtime_last_get_servertime) +
                    Util.LocalTimeZoneOffset;
        }
    }

    public static DateTime EstimatedCurrentServerDateTime
    {
        get
        {
            DateTime dt = Util.ConvertUnixTimeToDateTime(EstimatedCurrentServerTime);
            return dt;
        }
    }

    public static long UtcCurrentServerTime
    {
        get
        {
            // Same elapsed-second sum as EstimatedCurrentServerTime but without the local offset,
            // so the value stays in the server's Unix time.
            return (long)server_time +
                    (Mathf.FloorToInt(Time.realtimeSinceStartup) - systemtime_last_get_servertime);
       }
    }

    public static DateTime UtcCurrentServerDateTime
    {
        get
        {
            DateTime dt = Util.ConvertUnixTimeToDateTime(UtcCurrentServerTime);
            return dt;
        }
    }


    //단말기에 설정되어 있는 TimeZone의 시간.
    public static long LocalServerTimeWithTimeZone
    {
        get
        {
            return (long)UtcCurrentServerTime + Util.LocalTimeZoneOffset;
        }
    }

    //단말기에 설정되어 있는 TimeZone의 시간.
    public static DateTime LocalServerDateTimeWithTimeZone
    {
        get
        {
            // Converts the UTC value first and then shifts the DateTime by the offset, which
            // matches LocalServerTimeWithTimeZone in seconds.
            DateTime dt = Util.ConvertUnixTimeToDateTime(UtcCurrentServerTime);
            dt = dt.AddSeconds(Util.LocalTimeZoneOffset);
            return dt;
        }
    }

    private void Start()
    {
    }

    private void Update()
    {
        // While a network error alert is stacked the whole frame is skipped, so no packet starts
        // or completes behind the popup.
        while (IsExistNetErrorAlertPopup == true)
        {
            return;
        }

        if (FailedPacket == null)
        {
            if (PacketQueue.Count > 0)
            {
                TWNetResult currPacket = PacketQueue.Peek();
                if (ProcessingPacket == null)
                {
                    // Sequence gate for logged-in packets (user_id not 0). With sent_Sequence 5
                    // and 2 packets queued, a head packet with seq 8 exceeds 7 and waits.
                    // Pre-login packets from MakePacket carry user_id 0 and skip the gate.
                    if (currPacket.reqPacket["user_id"].n != 0 && currPacket.reqPacket["seq"].n > sent_Sequence + PacketQueue.Count)
                    {
                        return;
                    }
                    ProcessingPacket = currPacket;
                    currPacket.StartRequest();
                }
                else
                {
                    if (ProcessingPacket.isRespond == true)
                    {
                        // Order matters: the response is parsed and dispatched, its JSON is
                        // returned to the pool, and only then does the caller's callback run, so
                        // the callback runs after respPacket has gone back to the pool.
                        DealWith__ReceivePacket(ProcessingPacket);

                        JSONObjectPool.Release(ProcessingPacket.respPacket);

                        if (ProcessingPacket.callback_DealWithResp != null)
                        {
                            ProcessingPacket.callback_DealWithResp(ProcessingPacket);
                        }

                        // Marks completion for coroutines polling process_finished, such as
                        // CheckSecurityCoroutine.
                        ProcessingPacket.process_finished = true;

                        if (PacketQueue.Count > 0)
                        {
                            // The handled packet is still the queue head, so dequeuing here
                            // removes it and sent_Sequence advances by one.
                            TWNetResult item = PacketQueue.Dequeue();
                            sent_Sequence++;
                        }
                        ProcessingPacket = null;                        
                    }
                    else
                    {
                        // No answer yet, so the packet is polled again on the next frame.
                        ProcessingPacket.WaitResponse();
                    }
                }
            }
            else if (GameUI.IsPlayingNetDelayIndicator)
            {
                // The queue is empty, so any delay indicator still showing is stopped.
                GameUI.StopNetDelayIndicator();
            }
        }
        else
        {
            string title = TitleText.GetText("txt_error");
            string message = TitleText.GetText("msg_cannotConnect1");
            string btn_ok = TitleText.GetText("txt_yes");
            // Yes retries: the failed packet is taken out of FailedPacket and ProcessingPacket
            // before RetryProcess, so Update resumes the queue.
            Action btn_ok_callback = delegate ()
            {
                TWNetResult tempFailPacket = FailedPacket;
                FailedPacket = null;
                ProcessingPacket = null;
                tempFailPacket.RetryProcess();
            };

            string btn_cancel =TitleText.GetText("txt_no");
            // No opens a second alert. Its confirm discards all queued work, stops every coroutine
            // on the TWNetwork instance, backs out of a battle if one is running, and logs out.
            Action btn_cancel_callback = delegate ()
            {                
                title = TitleText.GetText("txt_error");
                message = TitleText.GetText("msg_cannotConnect3");
                btn_ok = TitleText.GetText("txt_confirm");
                Action okCallback = delegate ()
                {

                    FailedPacket = null;
                    ProcessingPacket = null;
                    PacketQueue.Clear();
                    Instance.StopAllCoroutines();

                    if (Game.GameState == Game.GAME_STATE.GAMESTATE_BATTLE)
                    {
                        Battle.Instance.SetBattleState(Battle.BATTLE_STATE.BACK);
                    }

                    Game.LogoutSeq(false, false);
                };
                NetworkErrorAlertPopupState.OpenPopup(title, message, btn_ok, okCallback, null, null);
            };

            NetworkErrorAlertPopupState.OpenPopup(title, message, btn_ok, btn_ok_callback, btn_cancel, btn_cancel_callback);
        }
    }

    /// <summary>
    /// Stores the server time together with the current whole-second realtime; all clock properties
    /// measure elapsed time from this pair.
    /// </summary>
    public void Set_Server_time(int time) // time = unix time
    {
        server_time = time;
        systemtime_last_get_servertime = Mathf.FloorToInt(Time.realtimeSinceStartup);
    }

    public static TWNetResult UploadStringInBackground(JSONObject json)
    {
        // The packet is queued as serialized text. It is not sent here; Update starts it later,
        // when it reaches the queue head.
        TWNetResult tWNetResult = new TWNetResult(json.ToString());
        PacketQueue.Enqueue(tWNetResult);
        return tWNetResult;
    }

    public static JSONObject MakePacket(string api)
    {
        JSONObject jSONObject = JSONObjectPool.Get();
        jSONObject.AddField("api", api);
        jSONObject.AddField("apiver", Game.backwardCompatibility.api_ver);
        jSONObject.AddField("sid", server_sid);
        // Pre-increment: the counter is bumped when the packet is built, even if it is never sent.
        jSONObject.AddField("seq", ++server_Sequence);
        jSONObject.AddField("timestamp", server_time);
        // These startup and login APIs send user_id 0, which also exempts them from the sequence
        // gate in Update.
        if (api == "TWReqCheckVersion" || api == "TWReqGetRscVersion" || api == "TWReqLogin" || api == "TWReqCheckCountry" || api == "TWReqGetXigncodeSeed" || api == "TWReqHubGuestExistCheck")
        {
            jSONObject.AddField("user_id", 0);
        }
        else
        {
            jSONObject.AddField("user_id", UserStat.MyStat.Userid);
        }
        return jSONObject;
    }

    public static JSONObject MakeReqData(JSONObject reqPacketJson)
    {
        JSONObject jSONObject = JSONObjectPool.Get();
        // The empty pooled object is attached under reqdata and returned, so protocol classes
        // write their fields straight into the outgoing packet.
        reqPacketJson.AddField("reqdata", jSONObject);
        return jSONObject;
    }

    public static TWNetResult RequestPacket(string protocol)
    {
        return RequestPacket(protocol, null);
    }

    public static TWNetResult RequestPacket(string protocol, params object[] param)
    {
        JSONObject jSONObject = null;
        JSONObject packet = null;
        packet = MakePacket(protocol);
        jSONObject = MakeReqData(packet);
        // The protocol class is found by name in the TWPacket namespace. If a protocol string has
        // no matching class, Type.GetType returns null and Activator.CreateInstance throws.
        IProtocol obj 
            = Activator.CreateInstance(Type.GetType("TWPacket." + protocol)) as IProtocol;
        JSONObject jsonObject = obj.MakePacket(jSONObject, param);
        // If the protocol added nothing, reqdata serializes as null and is replaced with an empty
        // string field.
        if (jSONObject.ToString() == "null")
        {
            jSONObject.SetField(string.Empty);
        }
        if (packet == null)
        {
            return null;
        }
        TWNetResult result = UploadStringInBackground(packet);
        return result;
    }

    private void DealWith__ReceivePacket(TWNetResult netResult)
    {
        JSONObject respPacket = netResult.respPacket;
        string text;
        int num;
        // A response without an api field is treated as unreadable and gets the CANT_READ code.
        if (!respPacket.HasField("api"))
        {
            text = "Error Can't Read";
            num = TWNetErrorCode.CANT_READ;
        }
        else
        {
            text = respPacket["api"].str;
            num = (int)respPacket["retcode"].n;
        }
        netResult.ReceivedPacketRetcode = num;
        // The server's apiver is recorded and checked on every reply except the version, country
        // and seed replies. An unsupported client version marks the packet failed and returns
        // without showing any error popup.
        if (!(text.Equals("TWReqCheckVersion")))
        {
            if (!text.Equals("TWReqCheckCountry") && !text.Equals("TWReqGetXigncodeSeed"))
            {
                Game.backwardCompatibility.SetBackwardCompatibilityVersion(respPacket["apiver"]);
                if (!Game.backwardCompatibility.IsAvailableClientVersion())
                {
                    netResult.ReceivedPacketSucceeded = false;
                    return;
                }
            }
        }
        if (num != TWNetErrorCode.SUCCESS)
        {
            netResult.ReceivedPacketSucceeded = false;
            HandlerFromServerError(text, num, respPacket);
            return;
        }
        // On success the clock is resynced from the response timestamp. Then retdata goes to a
        // fresh instance of the protocol class named by the response api, not by the request.
        netResult.ReceivedPacketSucceeded = true;
        Set_Server_time((int)respPacket["timestamp"].n);
        JSONObject jsonObject = respPacket["retdata"];
        IProtocol iprotocol = 
            Activator.CreateInstance(Type.GetType("TWPacket." + text)) as IProtocol;
        iprotocol.DealByServerRet(jsonObject, netResult);
        return;
    }

    /// <summary>
    /// retcode가 100이 아닌 응답의 처리. 메시지와 제목은 TWNetErrorCode에서 가져옵니다.
    /// 점검(1990)과 계정 제재(1991)는 그 정보를 요청하고, 그 응답이 알림을 띄웁니다(확인하면 타이틀로).
    /// TWNetErrorCode가 게임 데이터 없이 TitleText에서 메시지를 읽는 세션 종료 코드(2000, 2001, 2003, 2004)는
    /// 확인 후 각 kick 처리로 타이틀에 돌아갑니다.
    /// 1000 미만의 코드(클라이언트 측 오류, 444 포함)는 확인 후 로그아웃하고, 그 밖의 코드는 알림만 띄웁니다.
    /// </summary>
    private static void HandlerFromServerError(string api, int retcode, JSONObject respPacket)
    {
        string title = TWNetErrorCode.kdn(retcode);
        string message = TWNetErrorCode.kdn(retcode, new object[0]);
        switch (retcode)
        {
            case TWNetErrorCode.jyq:
                RequestPacket("TWReqInspectStateInfo");
                return;
            case TWNetErrorCode.jyr:
                RequestPacket("TWReqBlockAccountInfo");
                return;
            case TWNetErrorCode.jyu:
                GameUI.OpenMessagePopup(title, message, OnClicked_KickServerBtn);
                return;
            case TWNetErrorCode.jyv:
                GameUI.OpenMessagePopup(title, message, OnClicked_Server_Kick);
                return;
            case TWNetErrorCode.jyx:
            case TWNetErrorCode.jyy:
                GameUI.OpenMessagePopup(title, message, OnClicked_Update_Kick);
                return;
        }
        // Codes not matched above are split by TWNetErrorCode.jss: below it, the confirm button
        // logs out with both flags true; otherwise the popup closes with no action.
        if (retcode < TWNetErrorCode.jss)
        {
            GameUI.OpenMessagePopup(title, message, OnClicked_KickNetworkBtn);
            return;
        }

        GameUI.OpenMessagePopup(title, message, null);
    }

    /// <summary>
    /// Unlike the other kick handlers, it does not back out of a running battle, and it passes
    /// false to both LogoutSeq flags.
    /// </summary>
    private static void OnClicked_KickServerBtn()
    {
        Game.LogoutSeq(false, false);
    }

    private static void OnClicked_KickNetworkBtn()
    {
        if (Game.GameState == Game.GAME_STATE.GAMESTATE_BATTLE)
        {
            Battle.Instance.SetBattleState(Battle.BATTLE_STATE.BACK);
        }

        Game.LogoutSeq(true, true);
    }

    /// <summary>
    /// Backs out of a battle first, then logs out with the first flag true and the second false.
    /// </summary>
    private static void OnClicked_Server_Kick()
    {
        if (Game.GameState == Game.GAME_STATE.GAMESTATE_BATTLE)
        {
            Battle.Instance.SetBattleState(Battle.BATTLE_STATE.BACK);
        }

        Game.LogoutSeq(true, false);
    }

    /// <summary>
    /// Same steps and flags as OnClicked_KickNetworkBtn.
    /// </summary>
    private static void OnClicked_Update_Kick()
    {
        if (Game.GameState == Game.GAME_STATE.GAMESTATE_BATTLE)
        {
            Battle.Instance.SetBattleState(Battle.BATTLE_STATE.BACK);
        }

        Game.LogoutSeq(true, true);
    }
}
