/*
 * Tracks this client's compatibility values against the server's and decides whether the client
 * may keep running. InitializeOrdinalArray has to run first: it sets the local Major from
 * CookingLogic and loads Minor and Step from an encrypted cache file. When that file is missing or
 * cannot be read, it seeds them from CookingLogicID instead. SetBackwardCompatibilityVersion
 * stores the server's four values. IsAvailableClientVersion then compares the two sets, writes
 * newer server values back to the cache, and opens a logout popup when the Major or Minor value is
 * behind. api_ver packs the local values for sending.
 */
using TWPacket;

using System;
using System.Text;

using UnityEngine;

public sealed class BackwardCompatibility
{

    /// <summary>
    /// Set when a Major mismatch opens the logout popup. CheckVersionCode and qhk report it, and
    /// nothing in this class clears it.
    /// </summary>
    private bool ramifyChanged;
    /// <summary>
    /// The fourth server value, cast to COEXIST_ORDER. Only erx lets a higher server Major take the
    /// logout path. The value is echoed back by api_ver and ConfigOffset.
    /// </summary>
    private int coexistOrder;

    /// <summary>
    /// Static and built on first use, so later popups reuse the same delegate.
    /// </summary>
    private static Action ramifyConfirmAction;
    private static Action restartConfirmAction;

    /// <summary>
    /// Copied into localBits.Major by InitializeOrdinalArray. Major is not kept in the cache file,
    /// so this build value is the local Major on each run.
    /// </summary>
    public int CookingLogic = 1;
    /// <summary>
    /// Build defaults for Minor and Step, used by BackwardCompatibilityBits.ese() when no cache can
    /// be read.
    /// </summary>
    public LogicID CookingLogicID = new LogicID();

    /// <summary>
    /// receivedBits holds the server's values; localBits holds this device's values, which are
    /// persisted through esf.
    /// </summary>
    private BackwardCompatibilityBits receivedBits = new BackwardCompatibilityBits();
    private BackwardCompatibilityBits localBits = new BackwardCompatibilityBits();

    public BackwardCompatibility()
    {
    }

    public void InitializeOrdinalArray()
    {
        localBits.Major = CookingLogic;
        // esg loads Minor and Step from the cache, or writes the build defaults there. It reads
        // CookingLogicID through Game.backwardCompatibility, not through this instance.
        localBits.esg();
    }

    public void SetBackwardCompatibilityVersion(JSONObject a)
    {
        // Expects an array in the order Major, Minor, Step, coexist order. For example, [2,3,2,0]
        // gives Major 2, Minor 3, Step 2 and erx.
        int tDifference = (int)a[0].n;
        int tRestartBit = (int)a[1].n;
        int tNormalBit = (int)a[2].n;
        int tCoexist_Order = (int)a[3].n;

        receivedBits.ese(tDifference, tRestartBit, tNormalBit);
        coexistOrder = tCoexist_Order;
    }

    /// <summary>
    /// 분기 비트가 바뀌어 클라이언트 업데이트가 필요하면 FAIL을 반환합니다.
    /// </summary>
    public TWNetwork.RESULT CheckVersionCode()
    {
        if (ramifyChanged)
        {
            return TWNetwork.RESULT.FAIL;
        }

        return TWNetwork.RESULT.SUCCESS;
    }

    private COEXIST_ORDER CoexistOrder
    {
        get
        {
            return (COEXIST_ORDER)coexistOrder;
        }
    }

    public bool IsAvailableClientVersion()
    {
        // write image difference할까 했는데 동일해서 안한 경우
        if (receivedBits.CompareTo(localBits) == 0)
        {
            return true;
        }

        // A higher server Major counts only under erx. A lower Major, or any Major under ery,
        // falls through to the Minor and Step checks.
        if (CoexistOrder == COEXIST_ORDER.erx && receivedBits.Major > localBits.Major)
        {
            // write image difference
            localBits.ese(receivedBits);
            // Only Minor and Step were copied, not Major. Saving them means the next launch starts
            // from the server's values.
            localBits.esf();

            // From here on, CheckVersionCode returns FAIL.
            ramifyChanged = true;

            string tMessageText = TitleText.GetText("txt_notice");
            string tNoticeText = TitleText.GetText("txt_diff_ramify_bit");
            string tConfirm = TitleText.GetText("txt_confirm");

            if (ramifyConfirmAction == null)
            {
                ramifyConfirmAction = new Action(OnRamifyConfirm);
            }

            NetworkErrorAlertPopupState.OpenPopup(tMessageText, tNoticeText, tConfirm, ramifyConfirmAction, null, null);

            return false;
        }

        // A higher Minor asks for a restart. The new values are saved first, so with local Minor 3
        // and server Minor 4 the cache holds 4 before the popup opens.
        if (receivedBits.Minor > localBits.Minor)
        {
            // write image difference
            localBits.ese(receivedBits);
            localBits.esf();

            string tMessageText = TitleText.GetText("txt_notice");
            string tNoticeText = TitleText.GetText("txt_diff_restart_bit");
            string tConfirm = TitleText.GetText("txt_confirm");

            if (restartConfirmAction == null)
            {
                restartConfirmAction = new Action(OnRestartConfirm);
            }

            NetworkErrorAlertPopupState.OpenPopup(tMessageText, tNoticeText, tConfirm, restartConfirmAction, null, null);

            return false;
        }

        // A higher Step alone is accepted without a popup: the values are saved and the method
        // returns true.
        if (receivedBits.Step > localBits.Step)
        {
            // write image difference
            localBits.ese(receivedBits);
            localBits.esf();

            return true;

        }

        // Reached when the values differ but nothing above applies, for example a lower server
        // Minor; the client is allowed.
        return true;
    }

    public bool qhk
    {
        get
        {
            return ramifyChanged;
        }
    }

    public JSONObject api_ver
    {
        get
        {
            // Each read takes a new array from JSONObjectPool, holding [Major, Minor, Step,
            // coexistOrder].
            JSONObject tSendJson = JSONObjectPool.Get(JSONObject.Type.ARRAY);

            tSendJson.Add(localBits.Major);
            tSendJson.Add(localBits.Minor);
            tSendJson.Add(localBits.Step);
            tSendJson.Add(coexistOrder);

            return tSendJson;
        }
    }

    public BackwardCompatibilityBits qhm
    {
        get
        {
            return localBits;
        }
    }

    public BackwardCompatibilityBits ScriptExchange
    {
        get
        {
            return receivedBits;
        }
    }

    /// <summary>
    /// 기기에 저장된 restart 비트 (처음엔 CookingLogicID.inputValue, 서버가 올리면 그 값).
    /// </summary>
    public int signatureValue
    {
        get
        {
            return localBits.Minor;
        }
    }

    /// <summary>
    /// 기기에 저장된 normal 비트 (처음엔 CookingLogicID.logicValue, 서버가 올리면 그 값).
    /// </summary>
    public int logicSignatureValue
    {
        get
        {
            return localBits.Step;
        }
    }

    public int ConfigOffset
    {
        get
        {
            return coexistOrder;
        }
    }


    /// <summary>
    /// Both confirmations log out the same way; the ramify and restart cases differ only in the
    /// popup text.
    /// </summary>
    private static void OnRamifyConfirm()
    {
        Game.LogoutSeq(false, false);
    }

    private static void OnRestartConfirm()
    {
        Game.LogoutSeq(false, false);
    }

    /// <summary>
    /// 이 빌드에 들어 있는 restart 비트와 normal 비트.
    /// </summary>
    public sealed class LogicID
    {
        public int inputValue = 3;
        public int logicValue = 2;
    }

    public enum COEXIST_ORDER
    {
        /// <summary>
        /// Only erx enables the Major check in IsAvailableClientVersion.
        /// </summary>
        erx = 0,
        ery = 1,
    }
}


/// <summary>
/// Holds Major, Minor and Step. Only Minor and Step are saved to or loaded from the cache file, as
/// encrypted JSON under restartBitKey and normalBitKey.
/// </summary>
public sealed class BackwardCompatibilityBits : System.IComparable
{
    public int Major;
    public int Minor;
    public int Step;

    private string restartBitKey = "restart_bit";
    private string normalBitKey = "normal_bit";

    public BackwardCompatibilityBits()
    {
    }

    public void ese(int a, int b, int c)
    {
        Major = a;
        Minor = b;
        Step = c;

    }

    public void ese()
    {
        // Reads through the global Game.backwardCompatibility, so the defaults come from that
        // instance whichever object calls this.
        Minor = Game.backwardCompatibility.CookingLogicID.inputValue;
        Step = Game.backwardCompatibility.CookingLogicID.logicValue;
    }

    public void ese(BackwardCompatibilityBits a)
    {
        // Major is left as it was.
        Minor = a.Minor;
        Step = a.Step;
    }

    public void esf()
    {
        // Serialises Minor and Step as JSON, encrypts the text with packetSec, and overwrites the
        // cache file with its UTF-8 bytes. The pooled object is released afterwards.
        JSONObject tJson = JSONObjectPool.Get();

        tJson.SetField(restartBitKey, Minor);
        tJson.SetField(normalBitKey, Step);

        string r = TWNetwork.packetSec.DoEncrypt(tJson.ToString(), "CACHE_KEY_PLACEHOLDER");

        FileUtil.WriteFile(Encoding.UTF8.GetBytes(r), Strings.GameCachePath.FullPath_BuildCodeData);

        JSONObjectPool.Release(tJson);
    }

    public void esg()
    {
        // A missing file, or a null result from ReadFile, falls back to the build defaults and
        // writes them, so the file exists afterwards.
        if (FileUtil.ExistsFile(Strings.GameCachePath.FullPath_BuildCodeData) == false)
        {
            ese();
            esf();
            return;
        }

        byte[] r = FileUtil.ReadFile(Strings.GameCachePath.FullPath_BuildCodeData);

        if (r == null)
        {
            ese();
            esf();
            return;

        }

        // Reverses esf: decode the UTF-8 bytes, decrypt, then parse the two fields.
        string buf = TWNetwork.packetSec.DoDecrypt(Encoding.UTF8.GetString(r), "CACHE_KEY_PLACEHOLDER");

        JSONObject tJson = JSONObjectPool.Get(buf);

        Minor = (int)tJson.GetField(restartBitKey).n;
        Step = (int)tJson.GetField(normalBitKey).n;

        JSONObjectPool.Release(tJson);
    }

    public int CompareTo(object obj)
    {
        // Returns 0 only when all three values match. Any difference, null or another type returns
        // -1, so this never reports greater.
        BackwardCompatibilityBits tTarget = obj as BackwardCompatibilityBits;

        if (tTarget == null)
        {
            return -1;

        }

        if (Major.Equals(tTarget.Major) &&
            Minor.Equals(tTarget.Minor) &&
            Step.Equals(tTarget.Step))
        {
            return 0;
        }

        return -1;
    }
}
