using TWPacket;

using System;
using System.Text;

using UnityEngine;

public sealed class BackwardCompatibility
{

    private bool ramifyChanged;
    private int coexistOrder;

    private static Action ramifyConfirmAction;
    private static Action restartConfirmAction;

    public int erj = 1;
    public int erk = 3;
    public int erl = 2;

    private BackwardCompatibilityBits receivedBits = new BackwardCompatibilityBits();
    private BackwardCompatibilityBits localBits = new BackwardCompatibilityBits();

    public BackwardCompatibility()
    {
    }

    public void ers()
    {
        localBits.erz = erj;
        localBits.esg();
    }

    public void ers(JSONObject a)
    {
        int tDifference = (int)a[0].qxq;
        int tRestartBit = (int)a[1].qxq;
        int tNormalBit = (int)a[2].qxq;
        int tCoexist_Order = (int)a[3].qxq;

        receivedBits.ese(tDifference, tRestartBit, tNormalBit);
        coexistOrder = tCoexist_Order;
    }

    private COEXIST_ORDER CoexistOrder
    {
        get
        {
            return (COEXIST_ORDER)coexistOrder;
        }
    }

    public bool rjk()
    {
        // write image difference할까 했는데 동일해서 안한 경우
        if (receivedBits.CompareTo(localBits) == 0)
        {
            return true;
        }

        if (CoexistOrder == COEXIST_ORDER.erx && receivedBits.erz > localBits.erz)
        {
            // write image difference
            localBits.ese(receivedBits);
            localBits.esf();

            ramifyChanged = true;

            string tMessageText = TitleText.enp("txt_notice");
            string tNoticeText = TitleText.enp("txt_diff_ramify_bit");
            string tConfirm = TitleText.enp("txt_confirm");

            if (ramifyConfirmAction == null)
            {
                ramifyConfirmAction = new Action(OnRamifyConfirm);
            }

            NetworkErrorAlertPopupState.idm(tMessageText, tNoticeText, tConfirm, ramifyConfirmAction, null, null);

            return false;
        }

        if (receivedBits.esa > localBits.esa)
        {
            // write image difference
            localBits.ese(receivedBits);
            localBits.esf();

            string tMessageText = TitleText.enp("txt_notice");
            string tNoticeText = TitleText.enp("txt_diff_restart_bit");
            string tConfirm = TitleText.enp("txt_confirm");

            if (restartConfirmAction == null)
            {
                restartConfirmAction = new Action(OnRestartConfirm);
            }

            NetworkErrorAlertPopupState.idm(tMessageText, tNoticeText, tConfirm, restartConfirmAction, null, null);

            return false;
        }

        if (receivedBits.esb > localBits.esb)
        {
            // write image difference
            localBits.ese(receivedBits);
            localBits.esf();

            return true;

        }

        return true;
    }

    public bool qhk
    {
        get
        {
            return ramifyChanged;
        }
    }

    public JSONObject qhl
    {
        get
        {
            JSONObject tSendJson = JSONObject.qxu;

            tSendJson.__n4bf5122f344554c53bde2ebb(localBits.erz);
            tSendJson.__n4bf5122f344554c53bde2ebb(localBits.esa);
            tSendJson.__n4bf5122f344554c53bde2ebb(localBits.esb);
            tSendJson.__n4bf5122f344554c53bde2ebb(coexistOrder);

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

    public BackwardCompatibilityBits qhn
    {
        get
        {
            return receivedBits;
        }
    }

    public int qho
    {
        get
        {
            return coexistOrder;
        }
    }


    private static void OnRamifyConfirm()
    {
        Game.LogoutSeq(false, false);
    }

    private static void OnRestartConfirm()
    {
        Game.LogoutSeq(false, false);
    }

    public enum COEXIST_ORDER
    {
        erx = 0,
        ery = 1,
    }
}


public sealed class BackwardCompatibilityBits : System.IComparable
{
    public int erz;
    public int esa;
    public int esb;

    private string restartBitKey = "restart_bit";
    private string normalBitKey = "normal_bit";

    public BackwardCompatibilityBits()
    {
    }

    public void ese(int a, int b, int c)
    {
        erz = a;
        esa = b;
        esb = c;

    }

    public void ese()
    {
        esa = Game.backwardCompatibility.erk;
        esb = Game.backwardCompatibility.erl;
    }

    public void ese(BackwardCompatibilityBits a)
    {
        esa = a.esa;
        esb = a.esb;
    }

    public void esf()
    {
        JSONObject tJson = JSONObjectPool.qwm;

        tJson.__ndbc1b4c900ffe48d575b5da5(restartBitKey, esa);
        tJson.__ndbc1b4c900ffe48d575b5da5(normalBitKey, esb);

        string r = TWNetwork.packetSec.evp(tJson.ToString(), "");

        FileUtil.lzy(Encoding.UTF8.GetBytes(r), Strings.GameCachePath.qpu);

        JSONObjectPool.mbj(tJson);
    }

    public void esg()
    {
        if (FileUtil.ruc(Strings.GameCachePath.qpu) == false)
        {
            ese();
            esf();
            return;
        }

        byte[] r = FileUtil.rub(Strings.GameCachePath.qpu);

        if (r == null)
        {
            ese();
            esf();
            return;

        }

        string buf = TWNetwork.packetSec.evq(Encoding.UTF8.GetString(r), "CACHE_KEY_PLACEHOLDER");

        JSONObject tJson = JSONObjectPool.mbj(buf);

        esa = (int)tJson.mpl(restartBitKey).qxq;
        esb = (int)tJson.mpl(normalBitKey).qxq;

        JSONObjectPool.mbj(tJson);
    }

    public int CompareTo(object obj)
    {
        BackwardCompatibilityBits tTarget = obj as BackwardCompatibilityBits;

        if (tTarget == null)
        {
            return -1;

        }

        if (erz.Equals(tTarget.erz) &&
            esa.Equals(tTarget.esa) &&
            esb.Equals(tTarget.esb))
        {
            return 0;
        }

        return -1;
    }
}
