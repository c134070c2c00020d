using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupState : GameStateObject
{
    // 팝업창의 위치 열거형
    public enum PopupPosition
    {
        Center, Left, Right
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

    protected string prefabName;

    protected bool isRealloc = false;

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
        SetPopupPosition(Game.modelessUILayer);
    }

    public void SetPopupModelessStackPosition()
    {
        SetPopupPosition(Game.modelessLayer);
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

    public override System.Collections.IEnumerator OnInputPopupState()
    {
        yield break;
    }

    public override void OnEnterPopupState()
    {
    }

    public override void OnUpdatePopupState()
    {
    }

    public override void OnLatePopupState()
    {
    }

    public override void OnExitPopupState()
    {
    }

    public override void ChangeOnPopupState()
    {
    }

    public override void Refresh()
    {
    }

    public virtual void OnClosePopupState()
    {
        // Main Mode State일 때만 Close 이벤트를 처리한다.
        if (Game.GameState == Game.State.MAIN_MODE_STATE)
        {
            Game.PopSubGameState(isExitAni: false);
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

}
