using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupState : GameStateObject
{
    // 팝업창의 위치 열거형
    public enum PopupPosition
    {
        Center, Left, Right,
        // Next to where the player touched, next to the pressed button, beside the unit and monster lists, over the unit info.
        MouseClickPoint, BUTTON, MONSTER_AND_HERO, POSITION_UNIT_INFO
    }

    // Popup 종류
    protected enum SCREEN_TYPE
    {
        WindowPopup, ModelessPopup
    }

    // Popup 타입
    protected SCREEN_TYPE screenType;

    // Popup이 Modeless Popup이면, prefab Loading 분리
    protected GameObject contents;

    // Game sets these when it registers the popup.
    public string prefabName;

    // Fullscreen popups hide the main state and every popup below them.
    public bool bIsFullScreen;

    // While such a popup is on top, GameUI opens the shop over it only from the listed popups.
    public bool hideNextUICamera = false;

    protected bool isRealloc = false;

    // Set by popups when they are pushed as a sub state.
    protected bool _isPopupSubState = false;

    // Flags the popups set when they enter (opened, contents loaded) and display options they set there.
    // Nothing reads them back.
    protected bool _show, m_bPopUp, hasEntered, bStartState, m_initialized, isLoadedAllContents, _isInited, _isInit, m_isOpened, IsFullyLoaded, active;
    protected bool stateShutterBlack, m_bWillClosed, actionPerFrame, showBelowAllPopups, IsRemainUIParts, isShadowVisible, _isGUIActiveSave, m_bAttatch,
        FixPopupState, isCustomIndexingPanel, isCreatedState;
    protected bool isInputBlocked, checkTouchEscapeAllPopup, enActiveGUI_ON_PLAY_STATE;

    // Popup 배경 Mask 출력 여부
    public bool isEnableMask = false;

    /// <summary>
    /// Sets the ui popup.
    /// </summary>
    /// <param name="obj">Object.</param>
    public void SetUIPopup(GameObject obj)
    {
        this.contents = obj;
    }

    /// <summary>
    /// Gets the ui popup.
    /// </summary>
    public GameObject UiPopup
    {
        get
        {
            return this.contents;
        }
    }

    /// <summary>
    /// Sets the type of the screen.
    /// </summary>
    /// <param name="isWindow">If set to <c>true</c> is window.</param>
    public void SetScreenType(bool isWindow)
    {
        if (isWindow)
        {
            this.screenType = SCREEN_TYPE.WindowPopup;
        }
        else
        {
            this.screenType = SCREEN_TYPE.ModelessPopup;
        }
    }

    /// <summary>
    /// 팝업 타입이 모션리스인지 검증한다.
    /// </summary>
    public bool IsModelessPopup
    {
        get
        {
            if (this.screenType == SCREEN_TYPE.ModelessPopup)
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Sets the name of the prefab.
    /// </summary>
    /// <param name="name">Name.</param>
    public void SetPrefabName(string name)
    {
        this.prefabName = name;
    }

    /// <summary>
    /// 팝업창의 위치를 지정한다.
    /// </summary>
    /// <param name="isHide">true이면 팝업을 화면 밖으로 옮기고 배경 Mask를 끈다. false이면 스택 순서대로 정렬된다.</param>
    public void SetPopupPosition(bool isHide, int targetStackIndex = -1)
    {
        if (isHide)
        {
            // Hiding moves the popup far off screen instead of deactivating it, and turns the
            // shared mask off.
            contents.transform.localPosition = new Vector3(50000.0f, 50000.0f, 0.0f);
            GameObject backMask = GameUI.uiModelessPopupUIs.transform.Find("BACK_BLACK").gameObject;
            backMask.SetActive(false);
        }
        else
        {
            // 스택의 맨 위에서 계산.
            int stackCounter = 0;

            // 스택 위치를 강제로 지정한게 있다면.
            if (targetStackIndex != -1)
            {
                // targetStackIndex is counted from the top. For example, with 4 states and an
                // index of 1: 4 - 1 - 1 = 2, which gives z = -200.
                stackCounter = (Game.CountSubGameStateStack - 1 - targetStackIndex);
            }
            else
            {
                stackCounter = Game.CountSubGameStateStack;
            }
            // Each stack level places the popup 100 units further along negative z.
            contents.transform.localPosition = new Vector3(0.0f, 0.0f, -100.0f * stackCounter);

            EZScreenPlacement xy = contents.GetComponent<EZScreenPlacement>();
            if (xy != null)
            {
                xy.ignoreZ = true;
                xy.enabled = true;
                xy.PositionOnScreen();
            }

            GameObject backMask = GameUI.uiModelessPopupUIs.transform.Find("BACK_BLACK").gameObject;
            // The mask sits 1 unit above this popup's z, between it and the popups beneath. It is
            // shown only if isEnableMask is set.
            backMask.transform.localPosition = new Vector3(0.0f, 0.0f, -100.0f * stackCounter + 1.0f);
            backMask.SetActive(isEnableMask);

            // GUI 가장 하위 스택이라면, Mask 해제.
            if (stackCounter == 0)
            {
                backMask.SetActive(false);
            }
        }
    }

    public void SetPopupPosition()
    {
        SetPopupLayer(Game.modelessUILayer);
    }

    public void SetPopupModelessStackPosition()
    {
        SetPopupLayer(Game.modelessLayer);
    }

    /// <summary>
    /// Load prefab
    /// </summary>
    public void LoadPopupUI()
    {
        // A child of the pool named prefabName is reused instead of loading the prefab. isRealloc
        // tells ReleasePopupUI to return it to the pool.
        Transform poolObj = null;
        if (GameUI.uiPopupPool != null)
        {
            poolObj = GameUI.uiPopupPool.transform;
        }

        contents = null;
        if (poolObj != null)
        {
            Transform findChild = poolObj.Find(this.prefabName);
            if (findChild != null)
            {
                findChild.parent = null;
                contents = findChild.gameObject;
                isRealloc = true;
            }
        }

        if (contents == null)
        {
            GameObject asset = Game.contents.Load("Prefabs/ModelessPopupUIs/" + this.prefabName, typeof(GameObject)) as GameObject;

            GameObject obj = UnityEngine.Object.Instantiate(asset) as GameObject;           
            // Keeps the prefab's name instead of the "(Clone)" suffix Instantiate adds.
            obj.name = asset.name;
            contents = obj;
            obj = null;

            isRealloc = false;
        }

        contents.transform.parent = GameUI.uiModelessPopupUIs.gameObject.transform;
        contents.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Release prefab
    /// </summary>
    /// <param name="isDestroy">Pool 오브젝트가 아닐 때 true이면 즉시 파괴한다.</param>
    public void ReleasePopupUI(bool isDestroy)
    {
        // An object that was not taken from the pool is destroyed. With isDestroy it is detached
        // and destroyed at once; otherwise Destroy defers it to the end of the frame.
        if (isRealloc == false)
        {
            if (isDestroy)
            {
                contents.transform.parent = null;
                UnityEngine.Object.DestroyImmediate(contents);
            }
            else
            {
                UnityEngine.Object.Destroy(contents);
            }
            contents = null;
        }
        else
        {
            Transform poolObj = null;
            if (GameUI.uiPopupPool != null)
            {
                poolObj = GameUI.uiPopupPool.transform;
            }

            // 부모 오브젝트 제거후, 넣는다.
            contents.transform.parent = null;
            contents.transform.parent = poolObj;
            contents.transform.localPosition = Vector3.zero;
            contents = null;

            isRealloc = false;
        }
    }

    // The layer decides which camera draws the popup and whether it takes input.
    void SetPopupLayer(int layer)
    {
        if (contents == null)
            return;

        foreach (Transform child in contents.GetComponentsInChildren<Transform>(true))
        {
            child.gameObject.layer = layer;
        }
    }

    /// <summary>
    /// Only the top popup sits on the input layer; the popups shown below it are drawn but take no input.
    /// Game sets the depth once it has started the popup, when it is pushed and when it comes back to the
    /// top, so the top popup gets its on-top hook here, after its start.
    /// </summary>
    public void UpdateModelessDepth()
    {
        if (Game.SubGameStateOBJECT == this)
        {
            SetPopupPosition();
            __n4d7b3ef7300acf70c892d832();
        }
        else
        {
            SetPopupModelessStackPosition();
        }
    }

    /// <summary>
    /// While the popup is on the stack its prefab is loaded (and its labels set) on first use. Once it has left
    /// the stack its prefab is released, at once if bActive is set.
    /// </summary>
    public void OnPopupSetActive(bool bActive)
    {
        if (Game.IndexOfThisState(this) < 0)
        {
            if (contents != null)
            {
                OnDestroyPopup();
                ReleasePopupUI(bActive);
            }
            return;
        }

        if (contents == null)
        {
            LoadPopupUI();
            __n9d1e0e2d9459d06523ad13e2();
        }
    }

    // True while the popup's prefab is on screen, that is from its push until it has left the stack.
    public bool PopupOpened
    {
        get { return contents != null; }
    }

    public bool IsFullClose()
    {
        return bIsFullScreen;
    }

    public override System.Collections.IEnumerator __nca358758f6d27e6cf4527293()
    {
        yield break;
    }

    public override void __n4bf5122f344554c53bde2ebb()
    {
        OnEnterPopupState();
    }

    public override void __ndbc1b4c900ffe48d575b5da5()
    {
        OnUpdatePopupState();
    }

    public override void __n084fed08b978af4d7d196a74()
    {
        OnLatePopupState();
    }

    public override void __ne52d9c508c502347344d8c07()
    {
        OnExitPopupState();
    }

    public override void __nbeead77994cf573341ec17b5()
    {
        OnResumePopupState();
    }

    public override void __n2b4c342f5433ebe591a1da77()
    {
    }

    // Sets the popup's static labels once its prefab is loaded.
    public virtual void __n9d1e0e2d9459d06523ad13e2()
    {
        SetLocalizingStaticLabels();
    }

    // Runs once the popup has left the stack, before its prefab is released.
    public virtual void OnDestroyPopup()
    {
    }

    // Sets the HUD for this popup whenever it comes to the top, after its start.
    public virtual void __n4d7b3ef7300acf70c892d832()
    {
    }

    public virtual System.Collections.IEnumerator OnInputPopupState()
    {
        yield break;
    }

    public virtual void OnEnterPopupState()
    {
    }

    public virtual void OnUpdatePopupState()
    {
    }

    public virtual void OnLatePopupState()
    {
    }

    public virtual void OnExitPopupState()
    {
    }

    public virtual void ChangeOnPopupState()
    {
    }

    public virtual void Refresh()
    {
    }

    public virtual void OnClosePopupState()
    {
        // Main Mode State일 때만 Close 이벤트를 처리한다.
        if (Game.GameState == Game.GAME_STATE.GAMESTATE_PLAY)
        {
            Game.PopSubGameState(immediately: false);
        }
    }

    public virtual void OnExecutePopupState()
    {
    }

    public virtual void OnResumePopupState()
    {

    }

    public virtual void SetLocalizingStaticLabels()
    {
    }

    // Hooks the list panels call on their parent popup once a list is (re)built. A popup with
    // nothing to do there keeps the empty base.
    public virtual void isa()
    {
    }

    // Called after the friend lists refill: puts the list back where the user left it.
    public virtual void setAlignForRestorePosition()
    {
    }

    // Called by the social tabs when no message popup is in front: arms the popup's auto close.
    public virtual void ActiveAutoClose()
    {
    }

    // Called after the arena ranking list is built (log trigger).
    public virtual void AddClickTrigger()
    {
    }

    // Called after the arena versus list is built: fills the popup's own slot info.
    public virtual void SetSlotInfo()
    {
    }

    // Setup shared by the display popups: their static labels.
    protected void m_SetupCommon()
    {
        SetLocalizingStaticLabels();
    }

}
