/*
 * Shows a debug popup of labeled buttons, choosing the visible group from the current game state.
 * On entry, OnEnterPopupState hides every group root under Popup/CheatObj, then activates the
 * Battle group during battle or the Village group during play. Each button index i gets the
 * matching tap handler and the label at index i of the matching string table. The cancel button
 * pops the sub game state on tap. The enums, the string tables and the buttons' child order must
 * line up by index.
 */
using UnityEngine;

public class CheatPopupSummonState : PopupState
{
    /// <summary>
    /// MAX is the battle group's button count (8) and bounds the battle labeling loop.
    /// </summary>
    enum CheatBattle
    {
        WaveClear, 
        Damage1, 
        NotDieHero, 
        NotDieEnemy,
        Critical,
        ATK100Double, 
        Speed20x,
        showAwakenAll,
        MAX,
    }

    enum CheatLobbyMain
    {
        Cheat1,
        Cheat2,
        Cheat3,
        Cheat4,
        Cheat5,
        Cheat6,
        MAX
    }

    enum CheatVillage
    {
        PVE,
        PVP,
        BattleLog,
        OpenAwaken,
        NoticeTest,
        BossRaidDay,
        Review,
        RSCTest,
        MAX,
    }

    /// <summary>
    /// Battle labels are read by CheatBattle index, and entry i goes on button i, so both lists
    /// must keep the same order.
    /// </summary>
    string[] strBattle = 
    {
        "Wave Clear",
        "Damage 1",
        "Not Die Hero",
        "Not Die Enemy",
        "Critical",
        "ATK 100Double", 
        "Speed 20x",
        "show Awaken All",
    };

    string[] strVillage = 
    {
        "PVE",
        "PVP",
        "Battle Log",
        "Open Awaken",
        "Notice Test",
        "BossRaid Day",
        "Review",
        "RSCTest"
    };

    string[] strLobbyMain = 
    {
        "cheat1",
        "cheat2",
        "cheat3",
        "cheat4",
        "cheat5",
        "cheat6",
        "cheat7",
        "cheat8",
    };

    /// <summary>
    /// Set only when the popup opens during battle; null otherwise.
    /// </summary>
    UIButton[] buttonCheatBattle = null;
    UIButton[] buttonCheatVillage = null;
    UIButton[] buttonCheatLobbyMain = null;
    UIButton[] buttonCheatBlackMarket = null;
    UIButton[] buttonCheatRelics = null;
    UIButton[] buttonCheatHeroExplore = null;
    UIButton[] buttonCheatBoss = null;
    UIButton[] buttonCheatSummon = null;
    UIButton[] buttonCheatStore = null;
    UIButton[] buttonCheatHeroManage = null;
    UIButton[] buttonCheatAchievements = null;
    UIButton[] buttonCheatWorldMap = null;
    UIButton[] buttonCheatSecretDungeon = null;
    UIButton[] buttonCheatInGame = null;

    public override void OnEnterPopupState()
    {
        _isPopupSubState = true;

        // The cancel button is wired in every state, so the popup can be closed even when no group
        // is shown.
        UIButton cancelButton = contents.transform.Find("Popup/01Button_Cancel").GetComponent<UIButton>();
        cancelButton.SetInputDelegate(OnPopCancel);

    
        // Transform.Find returns null for a missing path, so each of these fourteen paths must
        // exist or the .gameObject access throws.
        GameObject  BattleRoot = contents.transform.Find("Popup/CheatObj/Battle").gameObject;
        GameObject VillageRoot = contents.transform.Find("Popup/CheatObj/Village").gameObject;
        GameObject LobbyMainRoot = contents.transform.Find("Popup/CheatObj/LobbyMain").gameObject;
        GameObject BlackMarketRoot = contents.transform.Find("Popup/CheatObj/BlackMarket").gameObject;
        GameObject RelicsRoot = contents.transform.Find("Popup/CheatObj/Relics").gameObject;
        GameObject HeroExploreRoot = contents.transform.Find("Popup/CheatObj/HeroExplore").gameObject;
        GameObject BossRoot = contents.transform.Find("Popup/CheatObj/Boss").gameObject;
        GameObject SummonRoot = contents.transform.Find("Popup/CheatObj/Summon").gameObject;
        GameObject StoreRoot = contents.transform.Find("Popup/CheatObj/Store").gameObject;
        GameObject HeroManageRoot = contents.transform.Find("Popup/CheatObj/HeroManage").gameObject;
        GameObject	AchievementsRoot = contents.transform.Find("Popup/CheatObj/Achievements").gameObject;
        GameObject	WorldMapRoot = contents.transform.Find("Popup/CheatObj/WorldMap").gameObject;
        GameObject	SecretDungeonRoot = contents.transform.Find("Popup/CheatObj/SecretDungeon").gameObject;
        GameObject	InGameRoot = contents.transform.Find("Popup/CheatObj/InGame").gameObject;
        
       // All groups start hidden, so at most one is visible whatever the prefab's saved active
       // flags are.
       BattleRoot.SetActive(false);
       VillageRoot.SetActive(false);
       LobbyMainRoot.SetActive(false);
       BlackMarketRoot.SetActive(false);
       RelicsRoot.SetActive(false);
       HeroExploreRoot.SetActive(false);
       BossRoot.SetActive(false);
       SummonRoot.SetActive(false);
       StoreRoot.SetActive(false);
       HeroManageRoot.SetActive(false);
       AchievementsRoot.SetActive(false);
       WorldMapRoot.SetActive(false);
       SecretDungeonRoot.SetActive(false);
       InGameRoot.SetActive(false);

        if( Game.GameState == Game.GAME_STATE.GAMESTATE_BATTLE ) 
        {
            // The root must be activated before GetComponentsInChildren, which by default skips
            // inactive objects. Fetched while hidden, the array would be empty and indexing it
            // would throw.
            BattleRoot.SetActive(true);
            buttonCheatBattle = BattleRoot.GetComponentsInChildren<UIButton>();
            // The array follows hierarchy order and needs at least 8 buttons. For example, i = 2
            // gives the third button BattleButtonCB and the label "Not Die Hero".
            for( int i=0 ; i<(int)CheatBattle.MAX ; i++ )
            {
                UIButton bt = buttonCheatBattle[i];
                bt.SetInputDelegate(BattleButtonCB);
                // If a button has no SpriteText on itself or a child, this lookup is null and the
                // assignment throws.
                bt.GetComponentInChildren<SpriteText>().Text = strBattle[i];
            }
        }
        else if( Game.GameState == Game.GAME_STATE.GAMESTATE_PLAY )
        {
            VillageRoot.SetActive(true);
            buttonCheatVillage = VillageRoot.GetComponentsInChildren<UIButton>();
            // The village group needs at least 8 buttons. For example, index 3 gets CheatButtonCB
            // and "Open Awaken".
            for( int i=0 ; i<(int)CheatVillage.MAX ; i++ )
            {  
                UIButton bt = buttonCheatVillage[i];
                bt.SetInputDelegate(CheatButtonCB);
                bt.GetComponentInChildren<SpriteText>().Text = strVillage[i];
            }
        }
        else if( Game.GameState == Game.GAME_STATE.GAMESTATE_PLAY)
        {
            LobbyMainRoot.SetActive(true);
            buttonCheatLobbyMain = LobbyMainRoot.GetComponentsInChildren<UIButton>();
            SpriteText title = contents.transform.Find("Popup/00Title_Name").GetComponent<SpriteText>();
            title.Text = "Cheat - LobbyMain";
            for( int i=0 ; i<(int)CheatLobbyMain.MAX ; i++ )
            {  
                UIButton bt = buttonCheatLobbyMain[i];
                bt.SetInputDelegate(CheatButtonCB);
                bt.GetComponentInChildren<SpriteText>().Text = strLobbyMain[i];
            }
        }
    }

    public void InitTable()
    {

    }

    public void PopStateClose()
    {
        
    }

    public void PushStateInit()
    {
        
    }

    /// <summary>
    /// Only a TAP pops the sub game state; any other input event passed to this delegate is
    /// ignored.
    /// </summary>
    void OnPopCancel(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;
            Game.PopSubGameState(); 
    }

    void CheatButtonCB(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;
    }

    void BattleButtonCB(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;
    }

}
