/*
 * Starts the Partytrack SDK once with a fixed app id and key, then offers static helpers that
 * report purchases, two level milestones and tutorial completion. The event ids are static fields
 * that startModule fills, so the senders depend on it having run first; until then those ids hold
 * 0.
 */
using UnityEngine;

public sealed class PartyTrackManager : MonoBehaviour, IModuleManager
{
    static int partyTrack_appId;
    static string partyTrack_key = string.Empty;

    static int partyTrack_ev_tutorial;
    static int partyTrack_ev_lv3;
    static int partyTrack_ev_lv10;

    bool isInitialized = false;

    public void startModule()
    {
        // Repeated startModule calls on the same instance return here, before Partytrack.start is
        // called again.
        if (isInitialized)
            return;
        isInitialized = true;

        partyTrack_appId = 6979;
        partyTrack_key = "YOUR_PARTYTRACK_APP_KEY";

        
        partyTrack_ev_tutorial = 51559;
        partyTrack_ev_lv3 = 51560;
        partyTrack_ev_lv10 = 51561;

        
        Partytrack.start(partyTrack_appId, partyTrack_key);
    }

    public void destroyModule()
    {
    }

    public static void SendPartyTrackPayment(string pid, int quantity, string currencyCode, double price)
    {
        float f = (float)price;
        // The price is narrowed to float, turned into text and parsed back; TryParse leaves
        // transAmount at 0 if parsing fails.
        double transAmount = 0f;        double.TryParse(f.ToString(), out transAmount);

        Partytrack.sendPayment(pid, quantity, currencyCode, transAmount);
    }


    public static void SendPartyTrackEventLevelUp()
    {
        // Only levels 3 and 10 send an event; any other level does nothing.
        switch (UserStat.MyStat.Level)
        {
            case 3:
                Partytrack.sendEvent(partyTrack_ev_lv3);
                break;

            case 10:
                Partytrack.sendEvent(partyTrack_ev_lv10);
                break;
        }
    }


    public static void SendPartyTrackTutorial()
    {
        Partytrack.sendEvent(partyTrack_ev_tutorial);
    }
}
