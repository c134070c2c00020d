/*
 * Holds the game's shared UI control on one MonoBehaviour whose static members the rest of the
 * game calls directly. Scene objects such as CommonUI, VillageHUD, PopupPool, the toast popup and
 * the loading indicator are found by name on first use and cached in static or instance fields.
 * Popups are opened by pushing sub game states onto Game's stack, and Update maps the Escape key
 * onto that stack according to the current game state. Button handlers bound by name through
 * SetMethodUIControls play a sound, check guards (chat open, tutorial, isVisitNow, opening
 * animation lock, player level), then push a sub state, start a coroutine or send a TWNetwork
 * request. Toasts, delayed actions, scene loading and the coupon request all run as coroutines, so
 * they depend on the GameUI object staying active.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using GarsaTo;

public sealed partial class GameUI : MonoBehaviour {
	/// <summary>
	/// Child name for the tap button added over an item image. ItemSimpleSummaryByImg looks for a
	/// child with this name first, so calling it again on the same image reuses the button instead
	/// of instantiating another one.
	/// </summary>
	private const string summaryBtnName = "summaryBtn";

	/// <summary>
	/// Filled by the Instance getter. The static toast, message and tutorial helpers all reach the
	/// component through that getter.
	/// </summary>
	private static GameUI m_instance = null;

	/// <summary>
	/// The cached scene objects below start null and are filled by their getters on first read.
	/// Unity's overloaded == reports a destroyed object as null, so after a scene unload the next
	/// read searches again.
	/// </summary>
	private static GameObject m_uiCommonUI = null;
	private static GameObject m_uiPopupPool = null;
	private static GameObject m_uiVillageHUD = null;
	private static TWChatUI m_chatUI = null;
	private static UIManager m_uiManager = null;
	private static GameObject m_uiModelessPopupUIs = null;
	
	/// <summary>
	/// Set to 0 by GoProgressInit and to the real time since startup by GoProgressStart.
	/// </summary>
	private static float PrevProgressTime;
	public static GameUI.DISPLAY_ASPECT_RATIO_TYPE displayType;
	public static string OpenedPopupName;
	public static bool TopShopButtonLock;
	/// <summary>
	/// curLoadCount goes up by one for each GoProgressFinish call. Both counters are floats, so a
	/// ratio such as 3 / 12 = 0.25 needs no cast.
	/// </summary>
	public static float totalLoadCount;
	public static float curLoadCount;
	/// <summary>
	/// Font whose CharMap defines the supported characters. ReplaceUnsupportedCharacters reads it
	/// without a null check, so it must be assigned before that call. IsContainUnsupportedCharacter
	/// returns false while it is null.
	/// </summary>
	public static SpriteFont m_spriteFont;
	public static TextMesh m_textMesh;
	/// <summary>
	/// Raised by GoProgressFinish each time a load step completes, as a signal that the progress
	/// bar needs refreshing.
	/// </summary>
	public static bool isUpdateProgressBar;
	/// <summary>
	/// While true, the explore, black market, point market, storehouse and artifact buttons return
	/// without doing anything. Set and cleared by OpeningAniLock and OpeningAniUnlock.
	/// </summary>
	public bool bOpeningAniLock;
	
	public static void GoProgress( string info )
	{
	}
	
	/// <summary>
	/// Reading BattleLodingTest here triggers its lookup by full path, so
	/// CommonUI/LoadTimeCheck/11BattleLodingTest must exist when this runs.
	/// </summary>
	public static void GoProgressInit()
	{
		BattleLodingTest.Text = string.Empty;
		PrevProgressTime = 0.0f;
	}
	
	public static void GoProgressStart()
	{
		PrevProgressTime = Time.realtimeSinceStartup;
	}
	
	/// <summary>
	/// info is ignored; each call counts one finished load step and flags the progress bar.
	/// </summary>
	public static void GoProgressFinish(string info)
	{
		curLoadCount++;
		isUpdateProgressBar = true;
	}
	
	private static SpriteText _11BattleLodingTest = null;
	public static SpriteText BattleLodingTest {
		get {
			// GameObject.Find returns only active objects. If the label is inactive on first read,
			// the following GetComponent call is made on null.
			if( _11BattleLodingTest == null )
				_11BattleLodingTest = GameObject.Find("CommonUI/LoadTimeCheck/11BattleLodingTest").GetComponent<SpriteText>();
			
			return _11BattleLodingTest; 
		}
	}
	
	/// <summary>
	/// Starts true and has no setter in this class, so IsLoadingScreenHide reports true unless
	/// another part of the partial class assigns it.
	/// </summary>
	private static bool m_bLoadingScreenHide = true;
	public static bool IsLoadingScreenHide {
		get { return m_bLoadingScreenHide; }
	}
	
	public static GameUI Instance {
		get {
			// Looks up the scene object named exactly GameUI. The static helpers route their work
			// to the component found here.
			if( m_instance == null )
				m_instance = GameObject.Find("GameUI").GetComponent<GameUI>();
			
			return m_instance;
		}
	}

	public static GameObject uiVillageHUD_obj {
		get {
			// Returns null while no active object named VillageHUD exists. SetUserInfoUI and
			// SetFriendUserInfoUI check for that; the other HUD helpers do not.
			if( m_uiVillageHUD == null )
				m_uiVillageHUD = GameObject.Find("VillageHUD");
			
			return m_uiVillageHUD;
		}
	}
	
	public static GameObject uiCommonUI {
		get {
			if( m_uiCommonUI == null )
				m_uiCommonUI = GameObject.Find("CommonUI");
			
			return m_uiCommonUI;
		}
	}
	
	public static GameObject uiPopupPool {
		get {
			if( m_uiPopupPool == null )
				m_uiPopupPool = GameObject.Find("PopupPool");
			
			return m_uiPopupPool;
		}
	}
	
	public static UIManager uiManager
	{
		get
		{
			if( m_uiManager == null )
				m_uiManager = UnityEngine.Object.FindObjectOfType( typeof(UIManager) ) as UIManager;
			
			return m_uiManager;
		}
	}

	public static GameObject uiModelessPopupUIs {
		get {
			if( m_uiModelessPopupUIs == null )
				m_uiModelessPopupUIs = GameObject.Find("ModelessPopupUIs");
			
			return m_uiModelessPopupUIs;
		}
	}
	
	private static GameObject m_uiNetDelayIndicator = null;
	/// <summary>
	/// The LoadingPopup child of CommonUI, used as the network delay indicator. uiNetDelayLoading
	/// is its Loading child, which carries the animation.
	/// </summary>
	private static GameObject uiNetDelayIndicator {
		get {
			if( m_uiNetDelayIndicator == null )
				m_uiNetDelayIndicator = uiCommonUI.transform.Find("LoadingPopup").gameObject;
			
			return m_uiNetDelayIndicator;
		}
	} 
	
	private static GameObject m_uiNetDelayLoading = null;
	private static GameObject uiNetDelayLoading
	{
		get {
			if( m_uiNetDelayLoading == null )
				m_uiNetDelayLoading = uiNetDelayIndicator.transform.Find("Loading").gameObject;
			
			return m_uiNetDelayLoading;
		}
	}
	
	/// <summary>
	/// Shows the indicator by moving it to x 0 rather than activating it, then starts the Loading
	/// animation. StopNetDelayIndicator moves it back to x 10000.
	/// </summary>
	public static void PlayNetDelayIndicator(){
		uiNetDelayIndicator.transform.localPosition = new Vector3(0,0,-8000); 
		uiNetDelayLoading.animation.Play();
	}
	
	public static void StopNetDelayIndicator(){
		uiNetDelayIndicator.transform.localPosition = new Vector3(10000,0,-8000); 
		uiNetDelayLoading.animation.Stop();
	}
	
	public static bool IsPlayingNetDelayIndicator{
		// True while the indicator sits exactly at x 0 or its animation is still running. After
		// StopNetDelayIndicator both conditions are false: x is 10000 and the animation is
		// stopped.
		get { return ((uiNetDelayIndicator.transform.localPosition.x == 0) || uiNetDelayLoading.animation.isPlaying); }
	}
	
	public void EmoticonPopupOn()
	{
		// The text field is found under the chat UI by a fixed path and handed to
		// EmoticonChatPopup.OpenPopup. The chat UI object must exist, but it need not be open.
		UITextField text_field = TWChatUI.Instance.gameObject.transform.Find("Body/01Top/Chattion_Frame/Text_Field").GetComponent<UITextField>();
		
		EmoticonChatPopup.OpenPopup( text_field );
	}
	
	private GameObject m_IconPool = null;
	private GameObject m_itemGlow = null;
	/// <summary>
	/// Builds an IconPool object under CommonUI at x 10000 once, then loads the ItemGlow prefab
	/// once as a template parented in that pool. Each call returns a fresh Instantiate of the
	/// template, so the template itself is never handed out. Instantiate without a parent leaves
	/// the clone unparented, so the caller places it and owns it.
	/// </summary>
	public GameObject CreateItemGlow() {
		if( m_IconPool == null )
		{
			m_IconPool = new GameObject();
			m_IconPool.transform.parent = uiCommonUI.transform;
			m_IconPool.name 						= "IconPool";
			m_IconPool.transform.localPosition 		= new Vector3(10000,0f,0f); 
			m_IconPool.transform.localScale 		= Vector3.one;
		}
		
		if( m_itemGlow == null )
		{
			UnityEngine.Object oObj = Game.contents.Load( "Prefabs/ItemGlow", typeof( GameObject ) );
			m_itemGlow = (GameObject) Instantiate( oObj );
			m_itemGlow.transform.parent			= m_IconPool.transform;
			// The template sits 0.1 in z inside the pool, and clones copy this local position.
			m_itemGlow.transform.localPosition	= new Vector3(0f,0f,0.1f);
		}
		
		
		return (GameObject) Instantiate( m_itemGlow );
	}
	
	
	/* public member methods */
	public void DelayedAction(System.Action action, float second)
	{
		if( action == null ) return;
		
		if( second <= 0 )
		{
			action();	
		}
		else
		{
			// The coroutine belongs to this component, so deactivating or destroying the GameUI
			// object drops any pending action.
			StartCoroutine( DelayedCall(action, second) );
		}
	}
	
	private IEnumerator DelayedCall(System.Action action, float time)
	{
		yield return new WaitForSeconds( time );
		action();
	}
	
	/// <summary>
	/// Both arguments are required. If the condition already holds, the action runs at once;
	/// otherwise the condition is polled once per frame.
	/// </summary>
	public void ConditionDelayedAction(System.Action action, Func<bool> condition)
	{
		if( action == null || condition == null ) return;
		
		if( condition() )
		{
			action();
		} else {
			StartCoroutine( ConditionDelayedCall(action, condition) );
		}
	}
	
	private IEnumerator ConditionDelayedCall(System.Action action, Func<bool> condition)
	{
		// Checked every frame until it returns true. A condition that never turns true keeps the
		// coroutine alive as long as this component is active.
		while( !condition() )
		{
			yield return null;
		}
		
		action();
	}
	
	/// <summary>
	/// Switches scenes in a fixed order. First the SceneLoad scene is loaded non-additively, which
	/// releases the previous scene. Then managed garbage is collected and unused assets are
	/// unloaded. Next the target scene is loaded additively while the loading bar shows progress.
	/// The next state's __nca358758f6d27e6cf4527293 coroutine runs to completion before
	/// MoveToNextState, and the loading screen is hidden last.
	/// </summary>
	public IEnumerator LoadingScenePercentage(GameStateObject gso, float max_value)
	{
		SceneLoadState gsoOri = Game.GetGSO( Game.GAME_STATE.GAMESTATE_SCENE_LOAD ) as SceneLoadState;
		
		AsyncOperation cleanUpAssetsOperation = null;
		cleanUpAssetsOperation = Application.LoadLevelAsync("SceneLoad");
		while( cleanUpAssetsOperation.isDone == false )
		{		
			yield return null;
		}
		
		// Collecting first drops managed references that would otherwise keep old-scene assets
		// alive through UnloadUnusedAssets.
		System.GC.Collect();
		Game.contents.UnloadUnusedAssets();
		
		AsyncOperation loadSceneOperation = null;
		loadSceneOperation = Application.LoadLevelAdditiveAsync(gso.sceneName);
		
		while( loadSceneOperation.isDone == false )
		{
			LoadingUI.instance.SetProgrss(loadSceneOperation.progress * max_value, 0);
			yield return null;
		}

		LoadingUI.instance.SetProgrss(max_value, 0);
		
		// Wait a second to prevent possible frame rate drops due to the destruction of the previous scene
		yield return new WaitForSeconds(0.03f);
		
		// The scene-load state's objects are cleared before the next state's preparation coroutine
		// runs.
		gsoOri.ClearObject();
		
		GameStateObject loadingObject = Game.GetGSO( gsoOri.NextState );
		yield return StartCoroutine( loadingObject.__nca358758f6d27e6cf4527293() );
		
		gsoOri.MoveToNextState();
		
		// Wait a second to prevent possible frame rate drops due to the destruction of the previous scene
		yield return new WaitForSeconds(0.03f);
		
		LoadingUI.instance.HideLoading();
	}
	
	/// <summary>
	/// Loads the target scene directly and non-additively, without the SceneLoad step, the asset
	/// cleanup or any progress display. It also waits before MoveToNextState rather than after, and
	/// it never calls HideLoading.
	/// </summary>
	public IEnumerator LoadingScenePercentageOriginal(GameStateObject gso)
	{
		SceneLoadState gsoOri = Game.GetGSO( Game.GAME_STATE.GAMESTATE_SCENE_LOAD ) as SceneLoadState;
		
		AsyncOperation operation = Application.LoadLevelAsync(gso.sceneName);
		while( operation.isDone == false )
		{
			yield return null;
		}
		
		// Wait a second to prevent possible frame rate drops due to the destruction of the previous scene
		yield return new WaitForSeconds(0.03f);
		
		gsoOri.ClearObject();
		
		GameStateObject loadingObject = Game.GetGSO( gsoOri.NextState );
		yield return StartCoroutine( loadingObject.__nca358758f6d27e6cf4527293() );
		
		// Wait a second to prevent possible frame rate drops due to the destruction of the previous scene
		yield return new WaitForSeconds(0.03f);
		
		gsoOri.MoveToNextState();
	}

	
	/// <summary>
	/// Escape handling stops at the first branch that acts. While UIManager input is blocked
	/// nothing happens, and an open chat window is closed ahead of any popup handling that follows.
	/// </summary>
	void Update()
	{
		if( Input.GetKeyDown(KeyCode.Escape) )
		{
			// Present System Ui 가 있는 위치에서는 팝업 처리 금지
			if( UIManager.instance.blockInput )
			{
				return;
			}
			
			if( Game.GameState == Game.GAME_STATE.GAMESTATE_PLAY )
			{
				// During the first run or a tutorial in the play state, Escape closes a top
				// QUIT_UI or POST_POPUP. Otherwise it pushes QUIT_UI, but only on an empty stack
				// or when PRESENT_SYSTEM is stacked. It returns in every case, so the general
				// handling below never runs here.
				if( PlayerInfo.IsFirst || TutorialManager.IsTutorialPlaying )
				{
					if( Game.CountSubGameStateStack > 0 )
					{
						if( Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_QUIT_UI )
						{
							Game.PopSubGameState(); // TWReqGameRestart Send
							return;
						}
					}
				
					if( Game.CountSubGameStateStack > 0 )
					{
						if( Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_POST_POPUP )
						{
							PostPopupState gso = Game.GetSubGSO( Game.TopSubGameState ) as PostPopupState;
							gso.OnClosePopupState();
							return;
						}					
					}
				
					if( Game.CountSubGameStateStack == 0 || Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_PRESENT_SYSTEM) )
					{
						Game.PushSubGameState( Game.SUB_GAME_STATE.SUBSTATE_QUIT_UI );						
					}
				
					return;
				}
			}
			else if( Game.GameState == Game.GAME_STATE.GAMESTATE_RESTART_GAME )
			{
				if( Game.CountSubGameStateStack <= 0 )
				{
					Game.PushSubGameState( Game.SUB_GAME_STATE.SUBSTATE_QUIT_UI ); // TWReqGameRestart Send										
					return;
				}
			}
			
			
			if( TWChatUI.Instance.isActiveAndEnabled )
			{
				ChattingButton();
				
				return;
			}
			
			
			// With no popup stacked in the play state, Escape pushes QUIT_UI when
			// TWSocial.isVisitNow is true and calls ComebackHomeButton when it is false. In battle
			// it toggles pause unless the battle is won.
			if( Game.CountSubGameStateStack == 0 )
			{
				if( Game.GameState == Game.GAME_STATE.GAMESTATE_PLAY )
				{
					if( TWSocial.isVisitNow )
					{
						Game.PushSubGameState( Game.SUB_GAME_STATE.SUBSTATE_QUIT_UI );
					}
					else
					{
						ComebackHomeButton();
					}
				}
				else if( Game.GameState == Game.GAME_STATE.GAMESTATE_BATTLE )
				{
					if( Battle.Instance.CurState != Battle.BATTLE_STATE.BATTLE_WIN )
					{
						if( Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_BATTLE_PAUSE_POPUP )
							Instance.BattlePauseResumeButton();
						else
							Instance.BattlePauseButton();
					}
					else
					{
						// After a win, Escape ends the battle only when all of these hold: a
						// current stage exists, this is not the first run, no tutorial block and
						// no explain popup is up, the dungeon is NORMAL or BOSS_NEST, and the
						// result animation is waiting for a touch.
						if( Battle.Instance.CurState == Battle.BATTLE_STATE.BATTLE_WIN )
						{
							if( Battle.Instance.CurrentStage != null )
							{
								if( !PlayerInfo.IsFirst )
								{
									if(!Instance.IsTutorialLock)
									{
										if(!Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_EXPLAIN_POPUP))
										{
											if( ( Battle.Instance.CurrentDungeon.category == Dungeon.DUNGEON_CATEGORY.NORMAL ) ||
												( Battle.Instance.CurrentDungeon.category == Dungeon.DUNGEON_CATEGORY.BOSS_NEST ) )
											{
												if(Battle.Instance.battleResult._resultAniState == BattleResult.RESULT_ANI_STATE.RESULT_TOUCH_WAIT)
													Instance.BattleEndButton();
											}
										}
									}
								}
							}
						}
					}
				}
			}
			else if( Game.GameState == Game.GAME_STATE.GAMESTATE_RESTART_GAME )
			{
				if( Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_NETWORK_ERROR_ALERT )
				{
					NetworkErrorAlertPopupState popup = Game.GetSubGSO( Game.TopSubGameState ) as NetworkErrorAlertPopupState;
					if( popup != null )
					{
						popup.YesButton();
					}
				}
				else if( Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_QUIT_UI )
				{
					Game.PopSubGameState();
				}
			}
			else
			{
				// In every other case the top sub state object is cast to PopupState and told to
				// close.
				PopupState popup_state = Game.GetSubGSO(Game.TopSubGameState) as PopupState;
				popup_state.OnClosePopupState();
			}
		}		
	}
	
	/// <summary>
	/// The camera count is read once, and the front camera is removed that many times. With three
	/// cameras this makes three RemoveCamera(0) calls, so the loop does not rely on uiCameras
	/// keeping its length.
	/// </summary>
	public static void ClearUIManagerCameras()
	{
		int iCnt = uiManager.uiCameras.Length;
		for( int i = 0 ; i < iCnt ; i++ )
		{
			uiManager.RemoveCamera(0);
		}
	}
	
	public static void SetInputCamera__InUIManager( CAMERA_INPUT_TYPE type )
	{
		// UI 가 카메라 위치애 상관없이 동작하는 것을 대비.
		// UIManager가 각 카메라들을 기준으로 hit 조사 하기에,
		// 카메라는 많아 질수록 좋다.
		
		ClearUIManagerCameras();
		
		// VILLAGE leaves both masks at 0. Each mask sets one bit per named layer: if UI.Default
		// were layer 5 and the placeholder layer 8, the mask would be (1 << 5) | (1 << 8) = 288.
		// NameToLayer returns -1 for an unknown name, and 1 << -1 sets bit 31 in C#.
		int iUILayer = 0;
		int iFieldLayer = 0;
		
		switch( type )
		{
			case CAMERA_INPUT_TYPE.VILLAGE:
				iUILayer = 0;
				iFieldLayer = 0;
				break;
			
			case CAMERA_INPUT_TYPE.VILLAGE_BATTLE:
				iUILayer = 1 << LayerMask.NameToLayer( WTLayerMaskDef.UI.Default ) | 1 << LayerMask.NameToLayer( WTLayerMaskDef.Village.Placeholder );
				iFieldLayer = 1 << LayerMask.NameToLayer( WTLayerMaskDef.Village.GUI );

				break;

			case CAMERA_INPUT_TYPE.BATTLE:
				iUILayer = 1 << LayerMask.NameToLayer( WTLayerMaskDef.UI.Default ) | 1 << LayerMask.NameToLayer( WTLayerMaskDef.Battle.Placeholder );
				iFieldLayer = 0;
				break;
			default:
				break;
		}
		
		// The GUI camera is added first and the field camera second, each at index
		// uiCameras.Length, so each is appended after the cameras already present.
		uiManager.AddCamera( Game.guiCam, iUILayer, float.PositiveInfinity, uiManager.uiCameras.Length);
		uiManager.AddCamera( Game.fieldCam, iFieldLayer, float.PositiveInfinity, uiManager.uiCameras.Length);
	}
	
	
	
	/// <summary>
	/// Both masks are reset before the switch, so repeated calls never pile up layers from an
	/// earlier type. VILLAGE, and any value not listed, leaves the GUI camera on UI.Default only
	/// and the field camera on no layer.
	/// </summary>
	public static void SetCamera__CullingType( CAMERA_CULLING_TYPE type )
	{
		Camera guiCam = Game.guiCam;
		Camera fieldCam = Game.fieldCam;
	
		guiCam.cullingMask = 1 << LayerMask.NameToLayer( WTLayerMaskDef.UI.Default );	
		fieldCam.cullingMask = 0;

		switch( type )
		{
			case CAMERA_CULLING_TYPE.VILLAGE:
			break;

			case CAMERA_CULLING_TYPE.VILLAGE_BATTLE:
				guiCam.cullingMask |= 1 << LayerMask.NameToLayer( WTLayerMaskDef.Village.Placeholder );
				fieldCam.cullingMask |= 1 << LayerMask.NameToLayer( WTLayerMaskDef.Village.GUI );
				break;
			
			case CAMERA_CULLING_TYPE.BATTLE:
				guiCam.cullingMask |= 1 << LayerMask.NameToLayer( WTLayerMaskDef.Battle.Placeholder );
				fieldCam.cullingMask |= 1 << LayerMask.NameToLayer( WTLayerMaskDef.Battle.WorldBG );
				break;
		}
	}
	
	
	

	private void AchievementButton()
	{
		// Returns silently while a present-system or explain popup is anywhere on the stack. Most
		// village buttons in this class use the same guard.
		if( Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_PRESENT_SYSTEM) ||
			Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_EXPLAIN_POPUP) )
		{
			return;
		}
		
		Game.twSound.SE_Play("UI_Button_Choose", false);

		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_ACHIEVEMENT_POPUP);
	}
	

	/* ItemSummary
	 * */
		
	public void ItemSimpleSummaryByImg(Transform trans, GarsaTo.TWGoodsType.Type type, int rsc_id)
	{
		if( trans == null ) return;
		
		float w = 0.0f;
		float h = 0.0f;
		
		// The tap area takes its size from an AutoSpriteBase if the image has one, otherwise from
		// a Sprite. An image with neither gets no button.
		AutoSpriteBase auto_spr = trans.GetComponent<AutoSpriteBase>();
		if( auto_spr == null )
		{
			Sprite spr = trans.GetComponent<Sprite>();
			if( spr != null )
			{			
				w = spr.width;
				h = spr.height;
			} else {
				return;
			}	
		}
		else
		{
			w = auto_spr.width;
			h = auto_spr.height;
		}

		Transform btn_trans = trans.Find( summaryBtnName );
		if( btn_trans == null )
		{
			// The ItemSummaryBtn prefab is loaded once into itemSummaryPrefab and reused for every
			// image after that.
			if( itemSummaryPrefab == null)
			{
				itemSummaryPrefab = Game.contents.Load( "Prefabs/ItemSummaryBtn", typeof(GameObject) );
			}

			if( itemSummaryPrefab == null ) return;
			
			GameObject o = Instantiate( itemSummaryPrefab ) as GameObject;
			if( o == null ) return;
			
			btn_trans = o.transform;
			btn_trans.name = summaryBtnName;
			btn_trans.parent = trans;
			btn_trans.localPosition = Vector3.one;
		}
						
		UIButton btn = btn_trans.GetComponent<UIButton>();
		// The button is sized to zero while its BoxCollider takes the image's width and height, so
		// a tap anywhere on the image reaches the button.
		btn.SetSize(0, 0);
		
		// The button is turned off for multiple drags, and its tap is handled by
		// OnShowToastItemInfo.
		btn.allowMultipleDrags = false;
		
		BoxCollider col = btn.GetComponent<BoxCollider>();
		if( col != null )
		{
			col.size = new Vector3(w, h, 0f);
		}
		
		ItemSimpleSummary(btn, type, rsc_id);
	}
	
	public void ItemSimpleSummaryFindBtn(Transform trans, string path, GarsaTo.TWGoodsType.Type type, int rsc_id)
	{
		// Util.GetChild resolves the path under trans, and the UIButton found there receives the
		// same tap setup as an image button.
		UIButton btn = Util.GetChild<Transform>(trans, path).GetComponent<UIButton>();
		ItemSimpleSummary(btn, type, rsc_id);
	}
		
	/// <summary>
	/// Pairs an item type with its resource id. It is stored in a button's Data and read back on
	/// tap to pick the toast text.
	/// </summary>
	private sealed class SimpleItemInfo
	{
		public GarsaTo.TWGoodsType.Type type;
		public int rsc_id;
		
		public SimpleItemInfo( GarsaTo.TWGoodsType.Type type, int rsc_id )
		{
			this.type = type;
			this.rsc_id = rsc_id;
		}
	}
	
	public void ItemSimpleSummary(UIButton btn, GarsaTo.TWGoodsType.Type type, int rsc_id)
	{
		if( btn == null ) return;
		
		SimpleItemInfo info = new SimpleItemInfo(type, rsc_id);
		btn.Data = info;
		
		// Removing the handler before adding it means repeated calls on the same button leave
		// exactly one registration, while Data always holds the latest item.
		btn.RemoveInputDelegate(OnShowToastItemInfo);
		btn.SetInputDelegate(OnShowToastItemInfo);
	}
		
	public void ToastItemSimpleSummary(GarsaTo.TWGoodsType.Type type, int rsc_id)
	{
		// Items whose name text is null or empty produce no toast.
		string message = TWGoodsTypeInstance.GetTextItemRscName(type, rsc_id);
		if( string.IsNullOrEmpty( message ) ) return;
		
		ToastPopupMessege(message);
	}
	
	void OnShowToastItemInfo( ref POINTER_INFO ptr )
	{
		// Only TAP events count. The button's Data must be a SimpleItemInfo; anything else is
		// ignored without a sound.
		if( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP ) return;
		
		UIButton btn = ptr.targetObj as UIButton;
		if( btn == null )  return;
		
		SimpleItemInfo info = btn.Data as SimpleItemInfo;
		
		if( info == null )  return;
		
		Game.twSound.SE_Play("UI_Button_Click", false);
		ToastItemSimpleSummary(info.type, info.rsc_id);
	}
	

	/// <summary>
	/// Any toast coroutine already running is stopped first, so a new message replaces the old one
	/// instead of racing its hide timer.
	/// </summary>
	void CommonShowToastPopup(int duration)
	{
		StopShowToastPopup();
		
		toastCorountineRef = RealTimeShowToast(duration);
		StartCoroutine(toastCorountineRef);
	}
	
	void StopShowToastPopup()
	{
		if(toastCorountineRef != null)
		{
			StopCoroutine( toastCorountineRef );
		}
		
		toastCorountineRef = null;
	}
	
	IEnumerator RealTimeShowToast(int duration)
	{
		// The popup starts scaled to 0 in y and is opened by the ToastPopup_on clip. The
		// IgnoreTimeAni component is added on first use so later toasts find it.
		Transform tr = ToastPopupTrans;
		
		Animation ani = tr.GetComponent<Animation>();
		
		tr.gameObject.SetActive(true);

		IgnoreTimeAni ignoreTimeAni = tr.GetComponent<IgnoreTimeAni>();
		if(ignoreTimeAni == null)
		{
			ignoreTimeAni = tr.gameObject.AddComponent<IgnoreTimeAni>();
		}


		ani.transform.localScale = new Vector3(1.0f, 0.0f, 1.0f);
		ignoreTimeAni.SetAniSpeedByName("ToastPopup_on");
		ani.enabled = false; ani.enabled = true;
		
		ani.Play("ToastPopup_on");
		// WaitForSeconds counts scaled time, so the clip length is multiplied by timeScale. For
		// example, a 0.5 second clip at timeScale 2 waits 1 scaled second, which is 0.5 real
		// seconds.
		float current_time = ani.GetClip("ToastPopup_on").length*Time.timeScale;
		yield return new WaitForSeconds(current_time);
		
		// A negative duration ends the coroutine here and the toast stays up until
		// HideInfiniteToastPopup or HideToastPopup. A duration of 0, the default, skips the wait
		// and closes straight away. A positive duration is checked once per scaled second against
		// real time, so 3 closes after at least 3 real seconds.
		if(duration >= 0)
		{		
			float current_realTime = Time.realtimeSinceStartup;
			
			while( Time.realtimeSinceStartup < (current_realTime + duration) )
			{
				yield return new WaitForSeconds(1.0f);
			}
		}
		else
		{
			yield break;
		}
		
		if(ani != null && ignoreTimeAni != null)
		{
			ignoreTimeAni.SetAniSpeedByName("ToastPopup_off");
			current_time = ani.GetClip("ToastPopup_off").length*Time.timeScale;
			ani.enabled = false; ani.enabled = true;	
			ani.Play("ToastPopup_off");
			yield return new WaitForSeconds(current_time);
		}
		
		// Hiding also clears toastCorountineRef, so a later toast does not try to stop this
		// finished coroutine.
		HideToastPopup();
		yield break;
	}
	
	/// <summary>
	/// The popup holds two labels: Text_Dynamic for this path and Text for ShowToastPopup. Each
	/// path activates its own label and deactivates the other, so only one shows at a time.
	/// </summary>
	void ShowToastPopupFromDynamic( string message, int duration )
	{
		Transform tr = ToastPopupTrans;

		UIDynamicLabel text1 = Util.GetChild<Transform>(tr, "Text_Dynamic").GetComponent<UIDynamicLabel>();
		text1.gameObject.SetActive(true);
		text1.Text = message;
		
		Transform text = Util.GetChild<Transform>(tr, "Text").GetComponent<Transform>();
		text.gameObject.SetActive(false);

		CommonShowToastPopup(duration);
	}
	
		
	void ShowToastPopup( string message, int duration )
	{
		Transform tr = ToastPopupTrans;
		
		SpriteText text = Util.GetChild<Transform>(tr, "Text").GetComponent<SpriteText>();
		text.gameObject.SetActive(true);
		text.Text = message;
		
		Transform textDynamic = Util.GetChild<Transform>(tr, "Text_Dynamic").GetComponent<Transform>();
		textDynamic.gameObject.SetActive(false);
	
		CommonShowToastPopup(duration);
	}
	
	/// <summary>
	/// Swaps any running show coroutine for a hide coroutine stored in the same field, so a toast
	/// started later still cancels it.
	/// </summary>
	public void HideInfiniteToastPopup()
	{
		StopShowToastPopup();
		toastCorountineRef = RealTimeHideToastPopup();
		StartCoroutine(toastCorountineRef);
	}
	
	/// <summary>
	/// Plays ToastPopup_off for its length, timeScale-adjusted as on show, and then deactivates the
	/// popup.
	/// </summary>
	IEnumerator RealTimeHideToastPopup()
	{
		Transform tr = ToastPopupTrans;

		Animation ani = tr.GetComponent<Animation>();

		IgnoreTimeAni aniIgnoreTime = tr.GetComponent<IgnoreTimeAni>();
		if(aniIgnoreTime == null)
		{
			aniIgnoreTime = tr.gameObject.AddComponent<IgnoreTimeAni>();
		}
		aniIgnoreTime.SetAniSpeedByName("ToastPopup_off");

		ani.enabled = false; ani.enabled = true;
		ani.Play("ToastPopup_off");
		float current_time = ani.GetClip("ToastPopup_off").length*Time.timeScale;
		yield return new WaitForSeconds(current_time);

		HideToastPopup();
	}

	/// <summary>
	/// Stops whatever toast coroutine is tracked, including one calling this method at its end, and
	/// then deactivates the popup at once.
	/// </summary>
	public void HideToastPopup()
	{
		StopShowToastPopup();
		
		Transform tr = ToastPopupTrans;
		tr.gameObject.SetActive(false);
	}
	
	public bool IsActiveToastPopup
	{
		get {
			return ToastPopupTrans.gameObject.activeSelf;
		}
	}
	
	private Transform m_toastPopupTrans = null;
	/// <summary>
	/// CommonUI/ToastPopup/ToastPopup, found once and cached. Every toast method goes through it.
	/// </summary>
	private Transform ToastPopupTrans
	{
		get 
		{
			if( m_toastPopupTrans == null )
				m_toastPopupTrans = uiCommonUI.transform.Find("ToastPopup/ToastPopup");

			return m_toastPopupTrans;
		}
	}
	
	UnityEngine.Object itemSummaryPrefab;

	/// <summary>
	/// The one toast coroutine currently tracked, either showing or hiding. Null when none is
	/// running.
	/// </summary>
	IEnumerator toastCorountineRef = null;
	

	/// <summary>
	/// textIndex is resolved through LocalizedText. With the default duration of 0, the toast
	/// closes as soon as its opening animation ends.
	/// </summary>
	public static void ToastPopupMessegeWithTextID(string textIndex, int duration = 0)
	{
		ToastPopupMessege(LocalizedText.GetText(textIndex), duration);
	}	
	
	public static void ToastPopupMessege(string message, int duration = 0)
	{
		Instance.ShowToastPopup(message, duration);
	}

	public static void ToastPopupMessageFromDynamic(string message, int duration = 0)
	{
		Instance.ShowToastPopupFromDynamic(message, duration);
	}
	
	
	
	public static void SetVisibleFPUI(bool visible)
	{
		uiCommonUI.transform.Find("InfoUIGroup/Group/FPGroup").gameObject.SetActive(visible);
	}
	
	public static void SetVisibleHonorPointUI(bool visible)
	{
		uiCommonUI.transform.Find("InfoUIGroup/Group/HonorGroup").gameObject.SetActive(visible);
	}
	
	/// <summary>
	/// bgFrameShow sets the frame on its own, even while the group is hidden. The SpriteManager
	/// under InfoUIGroup has its renderer and its component switched together with visible.
	/// </summary>
	public static void SetVisibleInfoUI(bool visible, bool bgFrameShow = true)
	{
		uiCommonUI.transform.Find("InfoUIGroup").gameObject.SetActive(visible);
		uiCommonUI.transform.Find("InfoUIGroup/Group/05Frame").gameObject.SetActive(bgFrameShow);
		SpriteManager spriteManager = uiCommonUI.transform.Find("InfoUIGroup/SM_CommonUI_sub").gameObject.GetComponent<SpriteManager>();
		spriteManager.renderer.enabled = visible;
		spriteManager.enabled = visible;
	}
	
	/// <summary>
	/// Shows or hides the village HUD, the GUI of the play state.
	/// </summary>
	public static void SetActiveGUI_ON_PLAY_STATE(bool active)
	{
		uiVillageHUD_obj.SetActive(active);
	}
	
	public static void SetInactiveToggleVisitFriendMenu()
	{
		uiVillageHUD_obj.gameObject.transform.Find("VisitHUD").gameObject.SetActive(false);
		uiVillageHUD_obj.gameObject.transform.Find("MainHUD").gameObject.SetActive(true);
	}
	
	
	
	/// <summary>
	/// With isVisitNow false the VisitHUD is shown and the MainHUD hidden; with it true the
	/// reverse. ComebackHomeButton sets the flag to true before calling this, so that path ends on
	/// the MainHUD.
	/// </summary>
	public static void SetActiveToggleVisitFriendMenu()
	{
		uiVillageHUD_obj.gameObject.transform.Find("VisitHUD").gameObject.SetActive( TWSocial.isVisitNow == false );
		uiVillageHUD_obj.gameObject.transform.Find("MainHUD").gameObject.SetActive( TWSocial.isVisitNow == true );
		
		// 방문도중
		Instance.SetNewIconForVillageBackground();
		
		// 친구 방문시 camera 설정
		EZScreenPlacement photo = uiVillageHUD_obj.gameObject.transform.Find("VisitHUD/VisitPhotoGroup").GetComponent<EZScreenPlacement>();
		// Both visit groups re-run EZScreenPlacement.SetCamera each time the HUD is toggled.
		photo.SetCamera();
		
		EZScreenPlacement group = uiVillageHUD_obj.gameObject.transform.Find("VisitHUD/VisitUIGroup").GetComponent<EZScreenPlacement>();
		group.SetCamera();
	}
	
	public static void SetUserPicture( PackedSprite sprite )
	{
		GameObject photoDefault = uiVillageHUD_obj.gameObject.transform.Find("MainHUD/UserinfoGroup/PhotoGroup/DefaultPhoto").gameObject;
		
		// A picture URL other than the empty string is loaded into the sprite, with the default
		// photo hidden. Otherwise the default photo is shown. An open option info popup gets its
		// large default photo switched the same way.
		if(PlayerInfo.current.pictureURL != string.Empty)
		{
			photoDefault.SetActive(false);
			sprite.gameObject.SetActive(true);
			TextureFileManager.LoadImage(sprite.transform, photoDefault.transform, PlayerInfo.current.pictureURL, PlayerInfo.current.UserNo.ToString(), true, null);

			if(Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_OPTION_INFO_UI))
			{
				OptionInfoPopupState popup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_OPTION_INFO_UI) as OptionInfoPopupState;
				GameObject photoDefaultBig = popup.UiPopup.transform.Find("Popup_Option/01_OptionInfo_Top/01_Profile/Hive_Profile/PhotoDefault").gameObject;
				photoDefaultBig.SetActive(false);
			}
		}
		else
		{
			photoDefault.SetActive(true);
			sprite.gameObject.SetActive(false);

			if(Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_OPTION_INFO_UI))
			{
				OptionInfoPopupState popup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_OPTION_INFO_UI) as OptionInfoPopupState;
				GameObject photoDefaultBig = popup.UiPopup.transform.Find("Popup_Option/01_OptionInfo_Top/01_Profile/Hive_Profile/PhotoDefault").gameObject;
				photoDefaultBig.SetActive(true);
			}
		}
	}
	
	public static void SetEnergyUI(UserStat data)
	{
		// Skipped in the restart state, as are the other stat setters below.
		if( Game.GameState == Game.GAME_STATE.GAMESTATE_RESTART_GAME )
			return;
		
		Transform energyGroup = uiCommonUI.transform.Find("InfoUIGroup/Group/EnergyGroup");
		
		SpriteText text2 = energyGroup.Find("Text_Energy").GetComponent<SpriteText>();
		// Shows current over limit. The Time group is visible only while below the limit, so 7/10
		// shows it and 10/10 hides it. The timer text is cleared either way.
		text2.Text = string.Format( "{0}/{1}", data.Energy, data.EnergyDefaultLimit );
		
		energyGroup.Find("Time").gameObject.SetActive (data.Energy < data.EnergyDefaultLimit );
		
		SpriteText text = energyGroup.Find("Time/Time_Text").gameObject.GetComponent<SpriteText>();
		text.Text = string.Empty;
	}
	
	public static void SetBPUI(UserStat data)
	{
		if( Game.GameState == Game.GAME_STATE.GAMESTATE_RESTART_GAME )
			return;
		
		Transform bpGroup = uiCommonUI.transform.Find("InfoUIGroup/Group/BPGroup");
		
		SpriteText textTemp = null;
		textTemp = bpGroup.Find("Text_BP").GetComponent<SpriteText>();
		textTemp.Text = string.Format( "{0}/{1}", data.BP, data.BPDefaultLimit );
		
		// Same rule as energy: the BP timer group shows only while BP is below its default limit.
		bpGroup.Find("Time").gameObject.SetActive (data.BP < data.BPDefaultLimit );		
		textTemp = bpGroup.Find("Time/Time_Text").gameObject.GetComponent<SpriteText>();
		textTemp.Text = string.Empty;
	}
	
	public static void SetFPUI(UserStat data)
	{
		if( Game.GameState == Game.GAME_STATE.GAMESTATE_RESTART_GAME )
			return;
		
		Transform fpGroup_text = uiCommonUI.transform.Find("InfoUIGroup/Group/FPGroup/Text");
		SpriteText FPtext = fpGroup_text.GetComponent<SpriteText>();
		// N0 adds group separators and drops decimals, so 1234567 becomes "1,234,567" under an
		// English culture. The separator follows the current culture.
		FPtext.Text = string.Format( "{0:N0}", data.FriendshipPoint );
	}
	
	public static void SetHonorPointUI(UserStat data)
	{
		if( Game.GameState == Game.GAME_STATE.GAMESTATE_RESTART_GAME )
			return;
		
		Transform honorGroup = uiCommonUI.transform.Find("InfoUIGroup/Group/HonorGroup/Text");
		SpriteText honorText = honorGroup.GetComponent<SpriteText>();
		honorText.Text = string.Format( "{0:N0}", data.HonorPoint );
	}
	
	public static void SetGoldUI(UserStat data)
	{
		if( Game.GameState == Game.GAME_STATE.GAMESTATE_RESTART_GAME )
			return;
		
		GameObject goldGroup = uiCommonUI.transform.Find("InfoUIGroup/Group/GoldGroup").gameObject;
		GameObject textObj = goldGroup.transform.Find("Text").gameObject;
		SpriteText goldText = textObj.GetComponent<SpriteText>();
		goldText.Text = string.Format( "{0:N0}", data.Gold );
	}
	
	public static void SetCrystalUI(UserStat data)
	{
		if( Game.GameState == Game.GAME_STATE.GAMESTATE_RESTART_GAME )
			return;
		
		GameObject gemstoneGroup = uiCommonUI.transform.Find("InfoUIGroup/Group/GemstoneGroup").gameObject;
		GameObject textObj = gemstoneGroup.transform.Find("Text").gameObject;
		SpriteText crystalText = textObj.GetComponent<SpriteText>();
		crystalText.Text = string.Format( "{0:N0}", data.Crystal );
	}
	
	public static void SetDiamondUI(UserStat data)
	{
		if( Game.GameState == Game.GAME_STATE.GAMESTATE_RESTART_GAME )
			return;
		
		GameObject diamondGroup = uiCommonUI.transform.Find("InfoUIGroup/Group/DiamondGroup").gameObject;
		GameObject textObj = diamondGroup.transform.Find("Text").gameObject;
		SpriteText diamondText = textObj.GetComponent<SpriteText>();
		diamondText.Text = string.Format( "{0:N0}", data.Diamond );
	}
	
	/// <summary>
	/// The three speed buttons set speeds 2, 3 and 1 respectively.
	/// </summary>
	void BattleSpeedButton_1()
	{
		BattleSpeedButton(2);
	}
	
	void BattleSpeedButton_2()
	{
		BattleSpeedButton(3);
	}
	
	void BattleSpeedButton_3()
	{
		BattleSpeedButton(1);
	}
	
	void BattleSpeedButton(int speedy)
	{
		Game.twSound.SE_Play("UI_Button_Click", false);
		
		// The speed is saved in the current user data and then applied to the running battle from
		// that saved value.
		UserDataManager.GetCurrentUserData.battlePlaySpeed = speedy;
		
		Game.battle.SetAttackSpeed( UserDataManager.GetCurrentUserData.battlePlaySpeed );
	}
	

	void BattleAutoButton_SAUTO()
	{
		BattleAutoButton( Battle.AutoStartState.AUTO_ON_2_T );
	}
	
	void BattleAutoButton_FAUTO()
	{
		BattleAutoButton( Battle.AutoStartState.AUTO_ON_1_T );
	}
	
	/// <summary>
	/// Turning auto off is refused with a toast until the AutoBattle tutorial has been cleared.
	/// </summary>
	public void BattleAutoButton_OFF()
	{
		if ( !TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.AutoBattle) )
		{
			ToastPopupMessegeWithTextID("GameUI_NeedPassTutorial");
			return;
		}
		
		BattleAutoButton( Battle.AutoStartState.AUTO_OFF );
	}
	
	void BattleAutoButton(Battle.AutoStartState nAutoState)
	{
		Dungeon cur_dungeon = Battle.Instance.CurrentDungeon;
		Stage cur_stage = Battle.Instance.CurrentStage;
		
		if( ( cur_dungeon == null ) &&
		    ( cur_stage == null ) ) return;
		
		Game.twSound.SE_Play("UI_Button_Click", false);
	
		// Each dungeon category saves its own auto setting. In NORMAL dungeons a request for
		// AUTO_ON_2_T drops to AUTO_ON_1_T when the stage has fewer than 3 clear stars, for
		// example 2 stars gives AUTO_ON_1_T.
		switch( cur_dungeon.category )
		{
		case Dungeon.DUNGEON_CATEGORY.NORMAL:
			if( nAutoState == Battle.AutoStartState.AUTO_ON_2_T )
			{
				if( cur_stage != null )
				{
					if( cur_stage.ClearStar < 3 )
					{
						nAutoState = Battle.AutoStartState.AUTO_ON_1_T;
					}	
				}
			}
			UserDataManager.GetCurrentUserData.AutoInBattle = (byte)nAutoState;
			break;

		case Dungeon.DUNGEON_CATEGORY.GUILD_DUNGEON:
			UserDataManager.GetCurrentUserData.autoStartStateForGuildDungen = (byte)nAutoState;
			break;

		case Dungeon.DUNGEON_CATEGORY.ARENA:
			UserDataManager.GetCurrentUserData.AutoInBattleArena = (byte)nAutoState;
			break;
						
		case Dungeon.DUNGEON_CATEGORY.BOSS_NEST:
			UserDataManager.GetCurrentUserData.AutoInBattleBoss = (byte)nAutoState;
			break;

		case Dungeon.DUNGEON_CATEGORY.BATTLE_ARENA:
			UserDataManager.GetCurrentUserData.autoStartStateForBattleArena = (byte)nAutoState;
			break;
			
		// For TOWER_OF_WINDS and WORLD_BOSS, AUTO_ON_2_T is not saved, but the lines after the
		// switch still apply it to the battle. Categories not listed save nothing and are applied
		// the same way.
		case Dungeon.DUNGEON_CATEGORY.TOWER_OF_WINDS:
			// 3성 클리어 상황이면 스테이지 진입때 무조건 끄기 지정에 대한 예외 처리
			if( nAutoState != Battle.AutoStartState.AUTO_ON_2_T )
				UserDataManager.GetCurrentUserData.AutoInBattleTower = (byte)nAutoState;
			
			break;
		case Dungeon.DUNGEON_CATEGORY.WORLD_BOSS:
			// 3성 클리어 상황이면 스테이지 진입때 무조건 끄기 지정에 대한 예외 처리
			if( nAutoState != Battle.AutoStartState.AUTO_ON_2_T )	
				UserDataManager.GetCurrentUserData.autoStartStateForWorldBossArena = (byte)nAutoState;
			break;
		}
		
		Battle.Instance.autoStartState = nAutoState;	
		
		Game.battle.SetAutoStart( nAutoState );		
	}

	
	public void BattleFightStart()
	{
		if( TutorialManager.IsTutorialPlaying )
		{
			if( TutorialManager.CurrentTutorialProcess.CurTutorialType == TutorialManager.TutorialType.FirstBattle )
			{
				// At step 14 of the FirstBattle tutorial, the fight starts only if the hero slot's
				// GetLv is 1 and the fairy slot's is 4. Otherwise input is blocked and a toast is
				// shown. One second later a guide dim points at squad slot 1 or 4, the step is set
				// back to 14 and input is unblocked; the fight request is not sent.
				if( TutorialManager.CurrentTutorialProcess.CurProcessNum == 14 )
				{
					// 강화 유도
					// 상태 조사
					BattleSquadSlot hero_slot = Battle.Instance.heroSquad.GetSquadSlot( UnitManager.GetMyWarShopUnit().id );		
					BattleSquadSlot fairy_slot = Battle.Instance.heroSquad.GetSquadSlot( UnitManager.GetEmperor().id );
					
					if( hero_slot.GetLv() != 1 )
					{
						Instance.TutorialLock();
						ToastPopupMessegeWithTextID("Common_TutorialNeedSlotChange1");
						
						Instance.DelayedAction(
							()=> // Click Left
							{
								DungeonGuidePopupState.SetDimOnly(2.0f, Battle.Instance.heroSquad.Function_GameObject(1).transform, -90.0f, -100.0f);
								TutorialManager.CurrentTutorialProcess.CurProcessNum = 14;
								Instance.TutorialUnlock();
							}
						, 1.0f);
						
						return;
					}
					else if( fairy_slot.GetLv() != 4 )
					{
						Instance.TutorialLock();
						ToastPopupMessegeWithTextID("Common_TutorialNeedSlotChange2");
						
						Instance.DelayedAction(
							()=>// Click Right
							{
								DungeonGuidePopupState.SetDimOnly(2.0f, Battle.Instance.heroSquad.Function_GameObject(4).transform, -150.0f, -100.0f);
								TutorialManager.CurrentTutorialProcess.CurProcessNum = 14;
								Instance.TutorialUnlock();
							}
						, 1.0f );

						return;
					}
				}
			}
		}
				
		// Outside that tutorial check, the start request goes out only while the battle is in
		// BATTLE_QUEUE_READY. In any other state the press is silent.
		if( Battle.Instance.CurState == Battle.BATTLE_STATE.BATTLE_QUEUE_READY )
		{
			Game.twSound.SE_Play("UI_Button_Click", false);
			Battle.Instance.RequestStartFight();
		}
	}
	
	
	/// <summary>
	/// Checks run in order: leader, treasure mark, arena defence party, exploring. The first one
	/// that fails shows its message and stops. onProcess runs only when all four pass, and may be
	/// null.
	/// </summary>
	public static void RemoveProcessPopup(TWUnitInstance unit, Action onProcess = null)
	{
		if( UnitManager.IsLeaderUnit(unit.id) )
		{
			ToastPopupMessege(LocalizedText.GetText("Common_IsLeaderExclude_Sell"));
			return;
		}
		
		if( UnitManager.TreasureMarked(unit.id) == true )
		{
			ToastPopupMessege(LocalizedText.GetText("Common_IsLockUnit_Sell"));
			return;
		}
		
		if( Game.partySet.isContainParty((PartySet.PartyType.ARENA_DEFENCE), unit.id) )
		{
			OpenMessagePopupWithTextID("Common_Notice", "Common_NotUseArenaDefenceHero");
			return;
		}
		
		if( unit.IsExploring() )
		{
			OpenMessagePopupWithTextID("Common_Notice", "Common_NotUseExploreHero");
			return;
		}
		
		if(onProcess != null)
			onProcess();
	}
	
	
	public static void OpenNicknamePopup()
	{
		Game.PushSubGameState( Game.SUB_GAME_STATE.SUBSTATE_NICKNAME_UI );

		// The pushed state is read back through SubGameStateOBJECT, which assumes the push made it
		// the current object. Anything else skips the list setup.
		NicknamePopupState gso = Game.SubGameStateOBJECT as NicknamePopupState;
		if( gso == null )  return;

		gso.SetList_n_Init();
	}
	
	public static void OpenMessagePopupWithTextID(string title_index, string text_index, System.Action confirm = null)
	{
		OpenMessagePopup(LocalizedText.GetText(title_index), LocalizedText.GetText(text_index), confirm);
	}
	
	public static void OpenMessagePopup(string title, string text, System.Action confirm = null)
	{
		// A message popup already on the stack is popped first, so only one exists at a time and
		// the new text and confirm callback replace the old ones.
		if( Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_MESSAGE_POPUP) )
			Game.PopSubGameState( Game.SUB_GAME_STATE.SUBSTATE_MESSAGE_POPUP, true );
		
		Game.PushSubGameState( Game.SUB_GAME_STATE.SUBSTATE_MESSAGE_POPUP );
		
		MessagePopupState gso = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_MESSAGE_POPUP) as MessagePopupState;
		GameObject o = gso.UiPopup;
		Util.SetLocalize(o.transform, "Popup867x378/Text_Title", title);
		Util.SetLocalize(o.transform, "Popup867x378/Text_Notice", text);
		// The confirm label comes from TitleText rather than LocalizedText.
		Util.SetLocalize(o.transform, "Popup867x378/Confirm_Button/Text_YES", TitleText.GetText("txt_confirm"));
		gso.SetConfirm(confirm);
	}
	
	public static void OpenMessageTwoButtonPopupWithTextID(string title, string text, string cancelText, string confirmText, System.Action confirm = null, System.Action cancel = null)
	{
		OpenMessageTwoButtonPopup(LocalizedText.GetText(title), LocalizedText.GetText(text), LocalizedText.GetText(cancelText), LocalizedText.GetText(confirmText), confirm, cancel);
	}
	
	/// <summary>
	/// Same replace-first rule as OpenMessagePopup. Callbacks are set here, and the two public
	/// openers fill the texts afterwards.
	/// </summary>
	static void CommonOpenMessageTwoButtonPopup(System.Action confirm = null, System.Action cancel = null)
	{
		if( Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_MESSAGE_2BUTTON_POPUP) )
			Game.PopSubGameState( Game.SUB_GAME_STATE.SUBSTATE_MESSAGE_2BUTTON_POPUP, true );
		
		Game.PushSubGameState( Game.SUB_GAME_STATE.SUBSTATE_MESSAGE_2BUTTON_POPUP );
		
		MessageTwoButtonPopupState gso = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_MESSAGE_2BUTTON_POPUP) as MessageTwoButtonPopupState;
		gso.SetConfirm(confirm);
		gso.SetCancel(cancel);
	}
	
	public static void OpenMessageTwoButtonPopup(string title, string text, string cancelText, string confirmText, System.Action confirm = null, System.Action cancel = null)
	{
		CommonOpenMessageTwoButtonPopup(confirm, cancel);

		MessageTwoButtonPopupState gso = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_MESSAGE_2BUTTON_POPUP) as MessageTwoButtonPopupState;
		gso.SetMessageTwoButtonPopup(title, text, cancelText, confirmText);
	}

	public static void OpenMessageTwoButtonPopupFromDynamic(string title, string text, string cancelText, string confirmText, System.Action confirm = null, System.Action cancel = null)
	{
		CommonOpenMessageTwoButtonPopup(confirm, cancel);

		MessageTwoButtonPopupState gso = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_MESSAGE_2BUTTON_POPUP) as MessageTwoButtonPopupState;
		gso.SetMessageTwoButtonPopupFromDynamic(title, text, cancelText, confirmText);
	}
	
	private void BattleContinueConfirmButton()
	{
		// With enough crystals, a continue request is sent with the world boss game data index or
		// the stage's index, and the popup is popped without waiting for the reply. Otherwise a
		// yes/no prompt offers the crystal shop. Answering no shows a notice whose confirm pops
		// the state and exits the battle.
		if(UserStat.MyStat.Crystal >= GeneralData.GetGeneralData().BattleContinueCost)
		{
			int GameData_Index = 0;
			
			if(Battle.Instance.CurrentDungeon.category == Dungeon.DUNGEON_CATEGORY.WORLD_BOSS)
				GameData_Index = Battle.Instance.worldboss_gameData_index;
			else
				GameData_Index = Battle.Instance.CurrentStage.GAMEDATA_IDX;

			TWNetResult result = TWNetwork.RequestPacket( 
				"TWReqBattleContinue", 
				new object[]{ GameData_Index }
				);
			
			Game.PopSubGameState();
		}
		else
		{
			GameUI.OpenMessageTwoButtonPopupWithTextID(
				"Common_Notice", 
				"Common_GuideNeedGemStone", 
				"Common_No", 
				"Common_Yes", 
				()=>{ OpenShop_MagicStoneTap_Button(); },
				()=>{
					GameUI.OpenMessagePopupWithTextID("Common_Notice", "GameUI_BattleContinueNeedCrystal", 
						()=>{
							Game.PopSubGameState();
							Battle.Instance.RequestBattleExit();
						}
					);
				}
			);
		}
	}
	
	private void BattleContinueCancelButton()
	{
		Game.PopSubGameState();
		Battle.Instance.RequestBattleExit();
	}
	
	void gotoVillageFromBattle_Button()
	{
		// The shortcut flag must be set before BattleReleaseNGOTO so the flag is already in place
		// when the battle is released.
		GeneralData.GetGeneralData().isVillageShortCut = true;
		Battle.Instance.BattleReleaseNGOTO();
	}
	
	void openHeroPubUI_Button()
	{		
		if(Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_PRESENT_SYSTEM) ||
			Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_EXPLAIN_POPUP) )
		{
			return;
		}
		
		Game.twSound.SE_Play("UI_Button_Choose", false);
		
		// Outside battle, the hero pub is pushed unless it is already on top. In battle, the
		// shortcut flag is set and the battle is released instead.
		if( Game.GameState != Game.GAME_STATE.GAMESTATE_BATTLE )
		{
			if( Game.TopSubGameState != Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI )
				Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI);
		}
		else
		{
			// 스테이지 진입 실패
			// 에너지 부족해서, 상점 뛰우고, 에너지 충전 후 
			// 소환 페이지로 이동.
			GeneralData.GetGeneralData().isHeroPubShortCut = true;
			Battle.Instance.BattleReleaseNGOTO();
		}
	}
	
	void openHeroAltarUI_Button()
	{		
		if(Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_PRESENT_SYSTEM) ||
			Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_EXPLAIN_POPUP) )
		{
			return;
		}
		
		// Opens the shop on its GETCHA tab, unless the shop popup is already the top state.
		if(Game.TopSubGameState != Game.SUB_GAME_STATE.SUBSTATE_SHOP_POPUP)
		{
			Game.twSound.SE_Play("UI_Button_Choose", false);
			ShopUIPopupState.OpenShop (ShopUIPopupState.TOP_MENU_TAP_STATE.GETCHA);
		}
	}
		
	void openDungeonUI_Button()
	{
		if(Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_PRESENT_SYSTEM) ||
			Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_EXPLAIN_POPUP) )
		{
			return;
		}
		
		// Proceeds only while TWSocial.isVisitNow is true, as most village buttons here do.
		if(!TWSocial.isVisitNow)
			return;
		
		Game.twSound.SE_Play("UI_Button_Choose", false);
		
		openDungeonUI();
	}
	
	void openExploreUI_Button()
	{
		if(Game.isFirstStarting) {
			return;
		}
		
		if(TWChatUI.Instance.isActiveAndEnabled) {
			return;
		}

		if( PlayerInfo.IsFirst )
			return;
		
		if( !TWSocial.isVisitNow )
			return;
		
		if( bOpeningAniLock == true )
		{
			return;
		}

		// Below the Explore start level, an explain popup about the locked content is shown
		// instead of the list.
		if( UserStat.MyStat.Level < TutorialManager.GetStartLevel(TutorialManager.TutorialType.Explore) )
		{
			OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.UNLOCK_CONTENTS_EXPLORE);
			return;
		}
		
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_EXPLORE_LIST_UI);
	}
	
	public static void openDungeonUI()
	{
		// While a HardMode quest is pending, the quest is set to step 2 and processed instead of
		// opening the world map. The black market, point market and artifact buttons advance their
		// quests the same way, but still open their screens.
		if( TutorialManager.IsExistQuest(TutorialManager.TutorialType.HardMode) )
		{
			TutorialManager.SetQuest( TutorialManager.TutorialType.HardMode );
			TutorialManager.CurrentQuest.CurProcessNum = 2;
			
			TutorialManager.CurrentQuest.CheckNowStateAndProcess( -1 );
			
			return;
		}
		
		if(Game.TopSubGameState != Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI)
			Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI);
	}
	
	public static void OpenExplainPopup( ExplainPopupState.EXPLAIN_STATE state )
	{
		// Only acts in the play or battle state, and closes an open chat window first. The type is
		// set on the state object before it is pushed.
		if(Game.GameState != Game.GAME_STATE.GAMESTATE_PLAY
			&& Game.GameState != Game.GAME_STATE.GAMESTATE_BATTLE )
		{
			return;
		}
		
		if( TWChatUI.Instance.isActiveAndEnabled )
		{
			Instance.ChattingButton();
		}

		ExplainPopupState ep = (ExplainPopupState) Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_EXPLAIN_POPUP);
		ep.SetType( state );

		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_EXPLAIN_POPUP);
	}
	
	void PostUICloseButton()
	{
		Game.twSound.SE_Play("UI_Button_Choose", false);
		Game.PopSubGameState();
	}

	void AchievementUICloseButton()
	{
		Game.twSound.SE_Play("UI_Button_Choose", false);
		Game.PopSubGameState();
	}
	
	void AchievementListSelect()
	{
	}

	void AchievementCompletedTab()
	{
		AchievementPopupState state = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_ACHIEVEMENT_POPUP) as AchievementPopupState;
		// Each tab handler acts only when the tab actually changes, so tapping the current tab
		// neither plays a sound nor refreshes.
		if(state.myListType != AchievementPopupState.ACHIEVEMENT_TAB.COMPLETE)
		{
			Game.twSound.SE_Play("UI_Button_Click", false);
			state.myListType = AchievementPopupState.ACHIEVEMENT_TAB.COMPLETE;
			state.updateAchievementTabState();
		}
	}
	
	void AchievementNormalTab()
	{
		AchievementPopupState state = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_ACHIEVEMENT_POPUP) as AchievementPopupState;
		if(state.myListType != AchievementPopupState.ACHIEVEMENT_TAB.NORMAL)
		{
			Game.twSound.SE_Play("UI_Button_Click", false);
			state.myListType = AchievementPopupState.ACHIEVEMENT_TAB.NORMAL;
			state.updateAchievementTabState();
		}
	}
	
	void AchievementDailyTab()
	{
		AchievementPopupState state = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_ACHIEVEMENT_POPUP) as AchievementPopupState;
		if(state.myListType != AchievementPopupState.ACHIEVEMENT_TAB.DAY)
		{
			Game.twSound.SE_Play("UI_Button_Click", false);
			state.myListType = AchievementPopupState.ACHIEVEMENT_TAB.DAY;
			state.updateAchievementTabState();
		}
	}
	
	void AchievementWeeklyTab()
	{
		AchievementPopupState state = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_ACHIEVEMENT_POPUP) as AchievementPopupState;
		if(state.myListType != AchievementPopupState.ACHIEVEMENT_TAB.WEEK)
		{
			Game.twSound.SE_Play("UI_Button_Click", false);
			state.myListType = AchievementPopupState.ACHIEVEMENT_TAB.WEEK;
			state.updateAchievementTabState();
		}
	}

	public void EquipTicketButton(int rsc_id)
	{				
		// The sound plays before the ticket lookup, so it is heard even when there is no ticket to
		// use.
		Game.twSound.SE_Play("UI_Button_Final", false);
		TWEquipmentTicketInstance ticket = TWTicketManager.GetFirstEquipmentTicket(rsc_id);
		if( ticket == null ) return;
		
		// When the equipment inventory is full, answering yes sets the hero pub's default tab to 2
		// and selected tab to 3 before pushing it. No ticket request is sent.
		if( EquipmentSys.IsInventoryFull() )
		{
			Action action = () =>
			{
				HeroPubUIPopupState.defaultTabIdx = 2;
				HeroPubUIPopupState.selectedTabNum = 3;
				Game.PushSubGameState( Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI );
			};
			OpenMessageTwoButtonPopupWithTextID("Common_Notice", "Common_GuideIsFullEquipmentInventory", "Common_No", "Common_Yes", action);
			return;
		}

		// On a successful reply the storehouse popup checks its sprite tab index. A failed reply
		// changes nothing.
		TWNetwork.RequestPacket("TWReqTicketChange", new object[]{ticket.id}).callback_DealWithResp = (TWNetResult result) =>
		{
			if( result.ReceivedPacketSucceeded == false ) return;
			
			StoreHousePopupState state = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_STORE_HOUSE_UI) as StoreHousePopupState;
			state.OnCheckSpriteTabIndex();
		};
	}
	
	public void JewelTicketButton(int rsc_id)
	{
		Game.twSound.SE_Play("UI_Button_Final", false);
		TWJewelTicketInstance ticket = TWTicketManager.GetFirstJewelTicket(rsc_id);
		if( ticket == null ) return;
		
		// Jewel tickets are turned away by the same full equipment inventory check and the same
		// prompt.
		if( EquipmentSys.IsInventoryFull() )
		{
			Action action = () =>
			{
				HeroPubUIPopupState.defaultTabIdx = 2;
				HeroPubUIPopupState.selectedTabNum = 3;
				Game.PushSubGameState( Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI );
			};
			OpenMessageTwoButtonPopupWithTextID("Common_Notice", "Common_GuideIsFullEquipmentInventory", "Common_No", "Common_Yes", action);
			return;
		}

		TWNetwork.RequestPacket("TWReqTicketChange", new object[]{ticket.id}).callback_DealWithResp = (TWNetResult result) =>
		{
			if( result.ReceivedPacketSucceeded == false ) return;
			
			StoreHousePopupState state = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_STORE_HOUSE_UI) as StoreHousePopupState;
			state.OnCheckSpriteTabIndex();
		};
	}
	
	/// <summary>
	/// Opens the chat window when it is closed and closes it when it is open.
	/// </summary>
	public void ChattingButton()
	{
		TWChatUI.Instance.gameObject.SetActive( !TWChatUI.Instance.gameObject.activeSelf );
		ChattingButtonTransformZ();
	}
	
	/// <summary>
	/// Reads the chat window's state, so it must run after the toggle. In the play state the
	/// ChattingGroup moves to z -7000 while chat is open and -1200 when closed; in battle the chat
	/// button moves to -1000 or 0.
	/// </summary>
	public void ChattingButtonTransformZ()
	{
		if( Game.GameState == Game.GAME_STATE.GAMESTATE_PLAY )
		{
			Transform tr = uiCommonUI.gameObject.transform.Find("InfoUIGroup/Group/ChattingGroup/");
			Vector3 pos = tr.localPosition;
			pos.z = TWChatUI.Instance.gameObject.activeSelf ? -7000 : -1200;
			tr.localPosition = pos;
		}
		else if( Game.GameState == Game.GAME_STATE.GAMESTATE_BATTLE )
		{
			Transform tr = Battle.Instance.heroSquad.bpanel_battle.transform.Find("BattleHUD/Common");			
			
			// btn_chasst 를 음수 depth 를 줄수 없기에, 배틀 UI 로 옮겼 를 더하여 땜질.
			Transform btn = tr.Find("BattleUIGroup_T_R/Button_chatting");			
			
			Vector3 pos = btn.localPosition;
			pos.z = TWChatUI.Instance.gameObject.activeSelf ? -1000 : 0; // 채팅창 요소 1000
			btn.localPosition = pos;
		}
	}
	
	
	public void WorldBossButton(bool bSound = true)
	{
		if( bSound == true )
			Game.twSound.SE_Play("UI_Button_Choose", false);
		
		// Closed content shows a toast naming the Worldboss start level. When open, the boss raid
		// coroutine runs on Game.Instance, not on this component.
		if( WorldBossInfo.IsOpenWorldBossContents() == false )
		{
			GameUI.ToastPopupMessege
			(
				LocalizedText.GetText
				(
					"Common_LockContensByLevel"
					,new object[]{ TutorialManager.GetStartLevel(TutorialManager.TutorialType.Worldboss) } 
				)
			);
			
			return;
		}
		
		Game.Instance.StartCoroutine(BossRaidUIPopupState.OpenBossRaid());
	}

	private void HerobookButton()
	{
		if(Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_PRESENT_SYSTEM) ||
			Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_EXPLAIN_POPUP) )
		{
			return;
		}
		
		Game.twSound.SE_Play("UI_Button_Choose", false);
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_COLLECTION_UI);
	}

	private void FriendButton()
	{
		if(Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_PRESENT_SYSTEM) ||
			Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_EXPLAIN_POPUP) )
		{

			return;
		}
		
		Game.twSound.SE_Play("UI_Button_Choose", false);
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_SOCIAL_HOME_UI);
	}
	
	/// <summary>
	/// Input stays blocked through the whole trip. The fade-out callback starts
	/// CombackHomeCoroutine on Game.Instance, which fades back in, and the fade-in callback
	/// unblocks input.
	/// </summary>
	public void ComebackHomeButton()
	{
		Instance.LockInput();
		Game.twSound.SE_Play("UI_Button_Choose", false);

		CameraFade.StartAlphaFade(new Color(0, 0, 0, 1), false, 1f, 0.1f, CallBackFadeOut);
	}
	
	IEnumerator CombackHomeCoroutine()
	{
		yield return new WaitForSeconds(0.1f);
	
		Game.contents.UnloadUnusedAssets();

		yield return new WaitForSeconds(0.1f);
	
		// Assets are unloaded before the HUD toggle and the main party entry, and the fade-in
		// starts only after both.
		TWSocial.isVisitNow = true;
		SetActiveToggleVisitFriendMenu();	
		Game.partySet.unitEntry( PartySet.PARTY_TYPE.MAIN );
		
		CameraFade.StartAlphaFade(new Color(0, 0, 0, 1), true, 1f, 0.1f, CallBackFadeIn, true);		
		yield return null;
	}

	void CallBackFadeOut()
	{
		Game.Instance.StartCoroutine(CombackHomeCoroutine());
	}
	
	void CallBackFadeIn()
	{
		Instance.UnlockInput();
	}
	
	private void FriendHeroButton()
	{
		Game.twSound.SE_Play("UI_Button_Choose", false);
		if( Game.TopSubGameState != Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI )
		{
			Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI);
		}
	}

	private void OptionButton ()
	{
		if(Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_PRESENT_SYSTEM) ||
			Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_EXPLAIN_POPUP) )
		{

			return;
		}
		
		Game.twSound.SE_Play("UI_Button_Choose", false);
		
		if( PlayerInfo.IsFirst )
		{
			ToastPopupMessegeWithTextID("GameUI_NeedPassTutorial");
			return;
		}
		
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_OPTION_INFO_UI);
	}

	public void HubButton()
	{
		Game.twSound.SE_Play("UI_Button_Choose", false);
		
		// Guest players get the GTP alert popup instead of the hub home.
		if( PlayerInfo.isGuest )
		{
			GameUI.Instance.OpenHubGTPAlertPopup();
		}
		else
		{
			HubManager.HubHome();
		}
	}
	
	void WhistleButton ()
	{
		if(TWChatUI.Instance.isActiveAndEnabled) {
			return;
		}
		
		Game.twSound.SE_Play("UI_Button_Choose", false);
		
		// Plays the bell animation on the village background and then recovers every unit in the
		// party set.
		GameObject.Find("Village/MainBackground/04Bell").animation.Play("04Bell");

		Game.partySet.RecoveryAllUnit();
	}

	public void TutorialEndButton ()
	{
		Game.twSound.SE_Play("UI_Button_Choose", false);
		
		// Clears every stacked sub state, then marks each listed tutorial cleared if it is not
		// already, then empties the tutorial process queue and list.
		Game.ClearSubGameState( false );
		
		// 갑자기 튜토리얼들을 강제로 클리어 처리 해야 하는 경우가 생김.
		
		if(!TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.SummonHeroByFriend))
			TutorialManager.SetTutorialClear(TutorialManager.TutorialType.SummonHeroByFriend, null);
		
		if(!TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.SummonHeroByCrystal))
			TutorialManager.SetTutorialClear(TutorialManager.TutorialType.SummonHeroByCrystal, null);

		if(!TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.SummonHero))
			TutorialManager.SetTutorialClear(TutorialManager.TutorialType.SummonHero, null);
		
		if(!TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.FirstBattle))
			TutorialManager.SetTutorialClear(TutorialManager.TutorialType.FirstBattle, null);

		if(!TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.PartySetting))
			TutorialManager.SetTutorialClear(TutorialManager.TutorialType.PartySetting, null);
	
		if(!TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.SecondBattle))
			TutorialManager.SetTutorialClear(TutorialManager.TutorialType.SecondBattle, null);
		
		if(!TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.ThirdBattle))
			TutorialManager.SetTutorialClear(TutorialManager.TutorialType.ThirdBattle, null);				
		
		if(!TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.BattleForEquipment))
			TutorialManager.SetTutorialClear(TutorialManager.TutorialType.BattleForEquipment, null);
							
		if(!TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.EquipmentPowerupCost))
			TutorialManager.SetTutorialClear(TutorialManager.TutorialType.EquipmentPowerupCost, null);

		if(!TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.EquipmentManagement))
			TutorialManager.SetTutorialClear(TutorialManager.TutorialType.EquipmentManagement, null);
		
		if(!TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.FourthBattle))
			TutorialManager.SetTutorialClear(TutorialManager.TutorialType.FourthBattle, null);		
		
		if(!TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.BattleForJewel))
			TutorialManager.SetTutorialClear(TutorialManager.TutorialType.BattleForJewel, null);

		if(!TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.AwakenSkill))
			TutorialManager.SetTutorialClear(TutorialManager.TutorialType.AwakenSkill, null);
						
		if(!TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.FifthBattle))
			TutorialManager.SetTutorialClear(TutorialManager.TutorialType.FifthBattle, null);
		
		if(!TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.SixthBattle))
			TutorialManager.SetTutorialClear(TutorialManager.TutorialType.SixthBattle, null);
		
		if(!TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.AutoBattle))
			TutorialManager.SetTutorialClear(TutorialManager.TutorialType.AutoBattle, null);
		
		TutorialManager.ClearProcessQueue();
		TutorialManager.ClearProcessList();
		
		// 서버로 넘어가는 state 정리가 안된 경우가 있어 딜레이 시킴 
		Instance.DelayedAction (()=>{ SetInactiveToggleVisitFriendMenu(); Game.partySet.unitEntry( PartySet.PARTY_TYPE.MAIN ); }, 1.0f);
	}
	
	public void OpenHubGTPAlertPopup()
	{
		Game.PushSubGameState( Game.SUB_GAME_STATE.SUBSTATE_HUB_GTP_ALERT_UI );

		// As with the nickname popup, the pushed state is read back as the current object before
		// it is initialised.
		HubGTPAlertPopupState hGtp = Game.SubGameStateOBJECT as HubGTPAlertPopupState;
		if( hGtp == null )  return;
		
		hGtp.SetInit();
	}
	
	public void OpenShop_MagicStoneTap_Button ()
	{
		if( !TWSocial.isVisitNow )
			return;
		
		if(TWChatUI.Instance.isActiveAndEnabled) {
			return;
		}
		
		// If the top popup hides the next UI camera, the shop opens only from the world map,
		// arena, dungeon reward, boss raid or guild dungeon states. The gold button also allows
		// the artifact info popup.
		PopupState gso = Game.SubGameStateOBJECT as PopupState;
		if( gso != null )
		{
			if( gso.hideNextUICamera )
			{
				if( Game.TopSubGameState != Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI &&
					Game.TopSubGameState != Game.SUB_GAME_STATE.SUBSTATE_ARENA &&
					Game.TopSubGameState != Game.SUB_GAME_STATE.SUBSTATE_DUNGEON_GET_REWARD_POPUP &&
					Game.TopSubGameState != Game.SUB_GAME_STATE.SUBSTATE_BOSS_RAID_UI &&
					Game.TopSubGameState != Game.SUB_GAME_STATE.SUBSTATE_GUILD_DUNGEON_POPUP )
				return;
			}
		}
		
		if( TutorialManager.IsTutorialPlaying )
			return;
		
		// An open shop popup is popped before the TopShopButtonLock check, so a locked press still
		// closes it.
		if( Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_SHOP_POPUP) )
			Game.PopSubGameState( Game.SUB_GAME_STATE.SUBSTATE_SHOP_POPUP, true );

		if( TopShopButtonLock )
			return;
		
		ShopUIPopupState.OpenShop(ShopUIPopupState.TOP_MENU_TAP_STATE.CRYSTAL_SHOP);
		
		ShopUIPopupState gso_shop = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_SHOP_UI) as ShopUIPopupState;
		
		gso_shop.SHOP_ITEM_LIST.ScrollToItem( 8, 0.1f );
	}
	
	public void OpenShop_GoldTap_Button()
	{
		if( !TWSocial.isVisitNow )
			return;
		
		if(TWChatUI.Instance.isActiveAndEnabled) {
			return;
		}
		
		PopupState gso = Game.SubGameStateOBJECT as PopupState;
		if( gso != null )
		{
			if( gso.hideNextUICamera )
			{
				if( Game.TopSubGameState != Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI &&
					Game.TopSubGameState != Game.SUB_GAME_STATE.SUBSTATE_ARENA &&
					Game.TopSubGameState != Game.SUB_GAME_STATE.SUBSTATE_DUNGEON_GET_REWARD_POPUP &&
					Game.TopSubGameState != Game.SUB_GAME_STATE.SUBSTATE_BOSS_RAID_UI &&
					Game.TopSubGameState != Game.SUB_GAME_STATE.SUBSTATE_GUILD_DUNGEON_POPUP &&
					Game.TopSubGameState != Game.SUB_GAME_STATE.SUBSTATE_ARTIFACT_INFO_POPUP )
				return;
			}
		}
				
		if( TutorialManager.IsTutorialPlaying )
			return;
		
		if( Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_SHOP_POPUP) )
			Game.PopSubGameState( Game.SUB_GAME_STATE.SUBSTATE_SHOP_POPUP, true );

		if( TopShopButtonLock )
			return;
		
		ShopUIPopupState.OpenShop(ShopUIPopupState.TOP_MENU_TAP_STATE.CRYSTAL_SHOP);
	}
	
	public void OpenShop_EnergyTap_Button()
	{
		if( !TWSocial.isVisitNow )
			return;
		
		if(TWChatUI.Instance.isActiveAndEnabled) {
			return;
		}
		
		PopupState gso = Game.SubGameStateOBJECT as PopupState;
		if( gso != null )
		{
			if( gso.hideNextUICamera )
			{
				if( Game.TopSubGameState != Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI &&
					Game.TopSubGameState != Game.SUB_GAME_STATE.SUBSTATE_ARENA &&
					Game.TopSubGameState != Game.SUB_GAME_STATE.SUBSTATE_DUNGEON_GET_REWARD_POPUP &&
					Game.TopSubGameState != Game.SUB_GAME_STATE.SUBSTATE_BOSS_RAID_UI &&
					Game.TopSubGameState != Game.SUB_GAME_STATE.SUBSTATE_GUILD_DUNGEON_POPUP )
				return;
			}
		}
		
		if( TutorialManager.IsTutorialPlaying )
			return;
		
		if( Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_SHOP_POPUP) )
			Game.PopSubGameState( Game.SUB_GAME_STATE.SUBSTATE_SHOP_POPUP, true );
		
		if( TopShopButtonLock )
			return;
		
		ShopUIPopupState.OpenShop(ShopUIPopupState.TOP_MENU_TAP_STATE.SUNG_SHOP);
	}
	
	// 미스테리 + 골드 + 우정포인트 일 경우
	public void OpenShop_BattlePointTap_Button ()
	{
		if( !TWSocial.isVisitNow )
			return;
		
		if(TWChatUI.Instance.isActiveAndEnabled) {
			return;
		}
		
		PopupState gso = Game.SubGameStateOBJECT as PopupState;
		if( gso != null )
		{
			if( gso.hideNextUICamera )
			{
				if( Game.TopSubGameState != Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI &&
					Game.TopSubGameState != Game.SUB_GAME_STATE.SUBSTATE_ARENA &&
					Game.TopSubGameState != Game.SUB_GAME_STATE.SUBSTATE_DUNGEON_GET_REWARD_POPUP &&
					Game.TopSubGameState != Game.SUB_GAME_STATE.SUBSTATE_BOSS_RAID_UI &&
					Game.TopSubGameState != Game.SUB_GAME_STATE.SUBSTATE_GUILD_DUNGEON_POPUP )
				return;
			}
		}
		
		if( TutorialManager.IsTutorialPlaying )
			return;
		
		if( Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_SHOP_POPUP) )
			Game.PopSubGameState( Game.SUB_GAME_STATE.SUBSTATE_SHOP_POPUP, true );
		
		if( TopShopButtonLock )
			return;
		
		ShopUIPopupState.OpenShop(ShopUIPopupState.TOP_MENU_TAP_STATE.SUNG_SHOP);
		
		ShopUIPopupState gso_shop = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_SHOP_UI) as ShopUIPopupState;
		
		// 0 미스테리(가비샵) 1:골드 2:에너지 3:우정포인트
		gso_shop.SHOP_ITEM_LIST.ScrollListTo( 1, 0.1f, EZAnimation.EASING_TYPE.Linear);
	}
	
	private void CloseEquipmentUpgradePopup()
	{
		Game.PopSubGameState();
	}
	
	public void BattleEndButton()
	{
		Game.twSound.SE_Play("UI_Button_Choose", false);
		
		Battle.Instance.BattleReleaseNGOTO();
	}
	
	/// <summary>
	/// Picks the stage just fought again: its party select popup opens as from the stage list.
	/// </summary>
	public void BattlePlayAgainButton()
	{
		Game.twSound.SE_Play("UI_Button_Choose", false);
		Battle.stTempBattleInfo.Init(Battle.Instance.CurrentStage, 0L, 0);
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_PARTY_SELECT_UI);
	}

	/// <summary>
	/// Picks the stage after the one just fought in its dungeon (the same stage when it was the
	/// last) and opens its party select popup.
	/// </summary>
	public void BattleNextStageButton()
	{
		Game.twSound.SE_Play("UI_Button_Choose", false);
		Stage stage = Battle.Instance.CurrentStage;
		Dungeon dungeon = Battle.Instance.CurrentDungeon;
		if (dungeon != null && dungeon.stages != null)
		{
			// IndexOf returns -1 when the stage is not in the list, and a last index has no
			// successor. With 5 stages, index 4 gives 5, which is not below 5. In both cases the
			// stage just fought is kept.
			int index = dungeon.stages.IndexOf(stage);
			if (index >= 0 && index + 1 < dungeon.stages.Count)
			{
				stage = dungeon.stages[index + 1];
			}
		}
		Battle.stTempBattleInfo.Init(stage, 0L, 0);
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_PARTY_SELECT_UI);
	}

	/// <summary>
	/// Buys one draw of a gacha shop item; the drawn goods come back with the purchase
	/// (TWReqShopGoodsBuy). A null shop does nothing.
	/// </summary>
	private void BuyGacha(Shop shop)
	{
		Game.twSound.SE_Play("UI_Button_Final", false);
		if (shop == null)
		{
			return;
		}
		// The shop is stored before the request, so EquipGachaButton later buys from whichever
		// gacha shop was used last.
		Game.shopManager.m_ShopInstance = shop;
		TWNetwork.RequestPacket("TWReqShopGoodsBuy", new object[] { shop.shopId, string.Empty });
	}

	public void RareGachaButton(Shop shop)
	{
		BuyGacha(shop);
	}

	public void FriendshipGachaButton(Shop shop)
	{
		BuyGacha(shop);
	}

	public void VipGachaButton(Shop shop)
	{
		BuyGacha(shop);
	}

	public void PremiumGachaButton(Shop shop)
	{
		BuyGacha(shop);
	}

	/// <summary>
	/// Draws the equipment gacha again: the gacha shop item bought last.
	/// </summary>
	public void EquipGachaButton()
	{
		BuyGacha(Game.shopManager.m_ShopInstance);
	}

	/// <summary>
	/// Called when the party position tab opens. The client makes no effect for exploring units,
	/// so there is none to stop.
	/// </summary>
	public void StopExploreFX()
	{
	}

	/// <summary>
	/// Refreshes the marks on the village background's buildings, as worked out from local state.
	/// </summary>
	public void SetNewIconForVillageBackground()
	{
		VillageNotificationMarkCenter.Instance.UpdateUI();
	}

	/// <summary>
	/// Shows the player's nickname and level in the village HUD; after a profile change
	/// (isChangedName) the picture is loaded again too.
	/// </summary>
	public static void SetUserInfoUI(bool isChangedName)
	{
		// VillageHUD is found only while active. If it is missing, both text and picture updates
		// are skipped.
		if (uiVillageHUD_obj == null)
			return;

		Transform group = uiVillageHUD_obj.transform.Find("MainHUD/UserinfoGroup");
		Util.SetLocalize(group, "Text_Name", PlayerInfo.nickname);
		Util.SetLocalize(group, "Text_Level", UserStat.MyStat.Level.ToString());
		if (isChangedName)
		{
			SetUserPicture(Util.GetChild<PackedSprite>(group, "PhotoGroup/Photo"));
		}
	}

	/// <summary>
	/// Shows the visited friend's nickname and level in the visit HUD.
	/// </summary>
	public static void SetFriendUserInfoUI(Friend friend)
	{
		if (uiVillageHUD_obj == null || friend == null)
			return;

		Transform group = uiVillageHUD_obj.transform.Find("VisitHUD/VisitUIGroup");
		Util.SetLocalize(group, "Text_Name", friend.nickname);
		Util.SetLocalize(group, "Text_Level", friend.m_nLevel.ToString());
	}

	void WorldBossBattlePlayAgainButton()
	{		
		Game.twSound.SE_Play("UI_Button_Choose", false);
		BossRaidUIPopupState.Show(Battle.Instance.CurrentBossRaidItem);
	}
	
	
	/// <summary>
	/// When the app pauses during battle, the battle is paused unless FreezStateBattlePause is set.
	/// On resume in the play state, a pending coupon is sent.
	/// </summary>
	private void OnApplicationPause(bool isPause)
	{
		if(Game.GameState == Game.GAME_STATE.GAMESTATE_BATTLE)
		{
			if( isPause )
			{
				if( !Battle.Instance.FreezStateBattlePause )
				{
					BattlePauseButton();
				}
			}
		}
		
		if( isPause == false )
		{
			if(Game.GameState == Game.GAME_STATE.GAMESTATE_PLAY)
			{
				SendCoupon();
			}
		}
	}
	
	public void BattlePauseButton()
	{
		Game.twSound.SE_Play("UI_Button_Choose", false);
		
		if( PlayerInfo.IsFirst )
		{
			ToastPopupMessegeWithTextID("GameUI_NeedPassTutorial");
			return;
		}
		
		// These states ignore the pause request, covering setup, result animations and ended
		// battles. Any other state pauses.
		switch( Battle.Instance.CurState )
		{
			case Battle.BATTLE_STATE.BATTLE_EMPTY:
			case Battle.BATTLE_STATE.BATTLE_SETTING:
			case Battle.BATTLE_STATE.BATTLE_RESULT_ANIMATION_FAIL_FADE:
			case Battle.BATTLE_STATE.BATTLE_RESULT_ANIMATION_WIN:
			case Battle.BATTLE_STATE.BATTLE_RESULT_ANIMATION_FAIL:
			case Battle.BATTLE_STATE.BATTLE_WIN:
			case Battle.BATTLE_STATE.BATTLE_FAIL:
			case Battle.BATTLE_STATE.BATTLE_END:
			return;
		}

		Battle.Instance.SetPauseBattle(true);
	}
	
	public void BattlePauseResumeButton()
	{
		Game.twSound.SE_Play("UI_Button_Choose", false);
		Battle.Instance.SetPauseBattle(false);
	}
	
	
	/// <summary>
	/// A new CostEnergy object is instantiated on every call and plays at the button's transform.
	/// action is handed on to PlayAnimation.
	/// </summary>
	public static void ShowCostEnergyEffect(IUIObject button, CostEnergy.ENERGY_TYPE type, int cost, Action action = null )
	{
		GameObject go = (GameObject)Instantiate( Game.contents.Load( "Prefabs/CostEnergy", typeof(GameObject) ) );
		CostEnergy costEnergy = go.GetComponent<CostEnergy>();
		costEnergy.PlayAnimation( button.transform, type, cost, action );
	}
	
	
	
	/// <summary>
	/// Binds the named method on the GameUI object to the first matching control type: button,
	/// change-panel button, radio button or scroll list. A scroll list takes it as its select
	/// method, and any other control is left unchanged.
	/// </summary>
	public static void SetMethodUIControls( IUIObject uiObject, string method_name )
	{
		MonoBehaviour script = GameObject.Find("GameUI").GetComponent<GameUI>();
		
		UIButton uiBtn = uiObject as UIButton;
		if (uiBtn != null){
			uiBtn.scriptWithMethodToInvoke 	= script;
			uiBtn.methodToInvoke = method_name;
			return;
		}
		
		UIBtnChangePanel uiBtnOffOn = uiObject as UIBtnChangePanel;
		if (uiBtnOffOn != null){
			uiBtnOffOn.scriptWithMethodToInvoke 	= script;
			uiBtnOffOn.methodToInvoke = method_name;
			return;
		}
		
		UIRadioBtn uiRadioBtn = uiObject as UIRadioBtn;
		if( uiRadioBtn != null )
		{
			uiRadioBtn.scriptWithMethodToInvoke = script;
			uiRadioBtn.methodToInvoke = method_name;
			return;			
		}
		
		UIScrollList scrollList = uiObject as UIScrollList;
		if( scrollList != null )
		{
			scrollList.scriptWithMethodToInvoke 	= script;
			scrollList.methodToInvokeOnSelect 		= method_name;
			return;
		}
	}
	
	public bool BlackMarketIconActive()
	{
		// The market counts as new exactly while its Bubble_New object is active on the village
		// background.
		return GameObject.Find("Village/MainBackground").transform.Find("07DarkStore/Bubble_New").gameObject.activeSelf;
	}
	
	public void OpenBlackMarketButton()
	{
		if(TWChatUI.Instance.isActiveAndEnabled) {
			return;
		}
		
		if( PlayerInfo.IsFirst )
		{
			return;
		}
		
		if( !TWSocial.isVisitNow )
			return;

		if( bOpeningAniLock == true )
		{
			return;
		}

		if( UserStat.MyStat.Level < TutorialManager.GetStartLevel(TutorialManager.TutorialType.BlackMarket) )
		{
			OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.UNLOCK_CONTENTS_BLACK_MARKET);
			return;
		}
		
		
		Game.twSound.SE_Play("UI_Button_Choose", false);
		
		// With the new bubble showing, the market opens only after the list reply arrives. The
		// reply clears the DarkStore mark and removes the icon. Without the bubble it opens at
		// once in the normal speech state.
		if(BlackMarketIconActive())
		{
			TWNetResult.SuccessCallbackMethod callback = (TWNetResult result) => {
				BlackMarketPopupState.InitPopupState(BlackMarketPopupState.MarketState.SpeakNew);
				VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.DarkStore, -1);
				
				PlayState play = Game.GetGSO(Game.GAME_STATE.GAMESTATE_PLAY) as PlayState;
				play.RemoveBlackMarketIcon();
			};
			
			TWNetwork.RequestPacket("TWReqMarketBlackMarketList", new object[]{ 0 /*start_index*/ }).callback_DealWithResp = callback;
		}
		else
		{
			if(Game.balckMarketInfoList.IsSawNextGoodsList)
			{
				BlackMarketPopupState.InitPopupState(BlackMarketPopupState.MarketState.SpeakNormal);
			}
			else
			{
				BlackMarketPopupState.InitPopupState(BlackMarketPopupState.MarketState.SpeakNormal);
			}
		}
		
		if(TutorialManager.IsExistQuest(TutorialManager.TutorialType.BlackMarket))
		{
			TutorialManager.SetQuest( TutorialManager.TutorialType.BlackMarket );
			TutorialManager.CurrentQuest.CurProcessNum = 2;
			
			TutorialManager.CurrentQuest.CheckNowStateAndProcess( -1 );
		}
	}
	
	public bool PointMarketIconActive()
	{
		return Game.pointMarketInfoList.IsTimeToRefresh;
	}
	
	public void CloseBlackMarketButton()
	{
		Game.twSound.SE_Play("UI_Button_Choose", false);
		Game.PopSubGameState();
		
		// Closing the market clears the DarkStore mark with -1, as the new-list reply does.
		VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.DarkStore, -1);
	}
	
	public void OpenPointMarketButton()
	{
		if(TWChatUI.Instance.isActiveAndEnabled) {
			return;
		}
		
		if( PlayerInfo.IsFirst )
		{
			return;
		}

		if( !TWSocial.isVisitNow )
			return;

		if( bOpeningAniLock == true )
		{
			return;
		}

		if( UserStat.MyStat.Level < TutorialManager.GetStartLevel(TutorialManager.TutorialType.PointMarket) )
		{
			OpenExplainPopup(ExplainPopupState.EXPLAIN_STATE.UNLOCK_CONTENTS_POINT_MARKET);
			return;
		}
		
		
		Game.twSound.SE_Play("UI_Button_Choose", false);
		
		// Follows the black market pattern, keyed on the point market's refresh time instead of a
		// bubble object.
		if(PointMarketIconActive())
		{
			TWNetResult.SuccessCallbackMethod callback = (TWNetResult result) => {
				PointMarketPopupState.OpenPopupMarket(PointMarketPopupState.MarketState.NEW);
				VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.PointStore, -1);
			
				PlayState play = Game.GetGSO(Game.GAME_STATE.GAMESTATE_PLAY) as PlayState;
				play.RemovePointMarketIcon();
			};
			
			TWNetwork.RequestPacket("TWReqMarketPointMarketList").callback_DealWithResp = callback;
			
		}
		else
		{
			if(Game.pointMarketInfoList.IsSawNextGoodsList)
			{
				PointMarketPopupState.OpenPopupMarket(PointMarketPopupState.MarketState.NORMAL);
			}
			else
			{
				PointMarketPopupState.OpenPopupMarket(PointMarketPopupState.MarketState.NORMAL);
			}
		}
		
		if(TutorialManager.IsExistQuest(TutorialManager.TutorialType.PointMarket))
		{
			TutorialManager.SetQuest( TutorialManager.TutorialType.PointMarket );
			TutorialManager.CurrentQuest.CurProcessNum = 2;
			
			TutorialManager.CurrentQuest.CheckNowStateAndProcess( -1 );
		}
	}
	
	public void ClosePointMarketButton()
	{
		Game.twSound.SE_Play("UI_Button_Choose", false);
		Game.PopSubGameState();
		
		VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.PointStore, -1);
	}
	
	public void OpenStoreHouseButton()
	{
		if(TWChatUI.Instance.isActiveAndEnabled) {
			return;
		}

		if( !TWSocial.isVisitNow )
			return;

		if( bOpeningAniLock == true )
		{
			return;
		}

		Game.twSound.SE_Play("UI_Button_Choose", false);
		StoreHousePopupState.ShowPopup();
	}

	public void CloseStoreHouseButton()
	{
		Game.twSound.SE_Play("UI_Button_Choose", false);
		Game.PopSubGameState();
	}
	
	public void OpenArtifact()
	{
		if(Game.isFirstStarting) {
			return;
		}

		if(TWChatUI.Instance.isActiveAndEnabled) {
			return;
		}
		if( PlayerInfo.IsFirst )
			return;
		
		if( !TWSocial.isVisitNow )
			return;

		if( bOpeningAniLock == true )
		{
			return;
		}

		if( UserStat.MyStat.Level < TutorialManager.GetStartLevel(TutorialManager.TutorialType.Artifact) )
		{
			OpenExplainPopup( ExplainPopupState.EXPLAIN_STATE.UNLOCK_CONTENTS_ARTIFACT );
			return;
		}
		
		Game.twSound.SE_Play("UI_Button_Choose", false);
		
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_ARTIFACT_POPUP);
		
		if(TutorialManager.IsExistQuest(TutorialManager.TutorialType.Artifact))
		{
			TutorialManager.SetQuest( TutorialManager.TutorialType.Artifact );
			TutorialManager.CurrentQuest.CurProcessNum = 2;
			
			TutorialManager.CurrentQuest.CheckNowStateAndProcess( -1 );
		}
	}
	
	public void OpenArenaButton()
	{
		if( !TWSocial.isVisitNow )
			return;
		
		if(TWChatUI.Instance.isActiveAndEnabled) {
			return;
		}
		
		// The arena check runs as a coroutine on Game.Instance, because it may have to wait for a
		// server reply.
		Game.Instance.StartCoroutine( OpenArena() );
	}
	
	IEnumerator OpenArena()
	{
		Game.twSound.SE_Play("UI_Button_Choose", false);

		// Without the PVP ranking refresh entry, time info is requested and the coroutine waits
		// one frame at a time until the reply succeeds. A reply that never succeeds keeps it
		// waiting.
		if( RefreshInstanceManager.RefreshInstance_IsEnable(RefreshInstanceManager.PVP_RANKING_ACCOUNT_FINISH) == false )
		{
			TWNetResult result = TWNetwork.RequestPacket("TWReqAccountTimeInfo");
			while(!result.ReceivedPacketSucceeded)
			{				
				yield return null;
			}
		}
		
		if( ArenaInfo.IsOpenPVP() )
		{
			// An open PVP with an open weekly ranking pushes the arena. When the weekly ranking is
			// closed, the toast shows its remaining time; when PVP is closed, it shows the Arena
			// start level.
			if(ArenaInfo.IsOpenWeeklyPVP())
			{
				Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_ARENA);
			}
			else
			{
				GameUI.ToastPopupMessege
				(
					LocalizedText.GetText
					(
						"Common_NoticeWeeklyRankingDeadLine"
						, new object[]{ Util.GetTimeString( RankData.Instance.WeeklyRankingRemainTime, false ) }
					)
				);
			}

		}
		else
		{
			GameUI.ToastPopupMessege
			(
				LocalizedText.GetText
				(	
					"Common_LockContensByLevel"
					,new object[]{ TutorialManager.GetStartLevel(TutorialManager.TutorialType.Arena) }
				)
			);
		}
	}
	
	public void CloseArenaButton()
	{
		Game.twSound.SE_Play("UI_Button_Choose", false);
		Game.PopSubGameState();
	}
	
	public void CloseArtifactButton()
	{
		Game.twSound.SE_Play("UI_Button_Choose", false);
		// Unlike the other close buttons, this pop passes false.
		Game.PopSubGameState(false);
	}

	
	
	public void OpeningAniLock()
	{
		// Does nothing when VillageHUD is not found. Otherwise the AniBlock object and
		// bOpeningAniLock are set together, so they stay in step.
		if ((bool)uiVillageHUD_obj) {
			uiVillageHUD_obj.transform.Find("AniBlock").gameObject.SetActive(true);
			bOpeningAniLock = true;
		} else {
			return;
		}
	}
	
	public void OpeningAniUnlock()
	{
		if ((bool)uiVillageHUD_obj) {			
			uiVillageHUD_obj.transform.Find("AniBlock").gameObject.SetActive(false);
			bOpeningAniLock = false;
		} else {
			return;
		}
	}
	
	public void TutorialLock()
	{
		// The TutorialBlock object is the only record of this lock: IsTutorialLock reads its
		// active state, which Update checks before ending a won battle.
		uiCommonUI.transform.Find("TutorialBlock").gameObject.SetActive(true);
	}
	
	public void TutorialUnlock()
	{
		uiCommonUI.transform.Find("TutorialBlock").gameObject.SetActive(false);
	}
	
	public bool IsTutorialLock
	{
		get { return uiCommonUI.transform.Find("TutorialBlock").gameObject.activeSelf; }
	}
	
	/// <summary>
	/// Update returns at once while this flag is set, so Escape is ignored whenever input is
	/// locked.
	/// </summary>
	public void UnlockInput()
	{
		// 주의
		// Instance.LockInput 의 block 은 모바일 버튼 클릭 정보 봉쇄.
		UIManager.instance.blockInput = false;
	}

	public void LockInput()
	{
		// 주의
		// Instance.LockInput 의 block 은 모바일 버튼 클릭 정보 봉쇄.
		UIManager.instance.blockInput = true;
	}

	public bool IsLockedInput
	{
		get 
		{
			// 주의
			// Instance.LockInput 의 block 은 모바일 버튼 클릭 정보 봉쇄.
			return UIManager.instance.blockInput;
		}
	}
	
	public void SendCoupon() 
	{
		string coupon_serial = NativeBridgeInterface.GetInstance().GetCouponString();
		
		// A null or empty coupon string sends nothing. Otherwise every field is copied into a form
		// and posted by WaitForRequest.
		if(coupon_serial == null || coupon_serial == string.Empty) 
		return;
		
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("lang", LanguageCode.GetLanguageCode(LanguageCode.LanguageCodeType.GLOBAL));
		dic.Add("coupon", coupon_serial);
		dic.Add("platform", "h");
		dic.Add("h", PlayerInfo.current.uidFromServer.ToString());
		dic.Add("k", "");
		dic.Add("appid", NativeBridgeInterface.GetInstance().GetAppID());
		dic.Add("did", DeviceInfo.didFromServer.ToString());
		dic.Add("etc", TWServerManager.GetLocale());
		dic.Add("dummy", TWNetwork.EstimatedCurrentServerTime.ToString());
		
		WWWForm w = new WWWForm();
		foreach( KeyValuePair<string, string> e in dic ) {
			w.AddField(e.Key, e.Value);
		}
		StartCoroutine(WaitForRequest(w));
	}
	
	IEnumerator WaitForRequest(WWWForm form)
	{
		string URI = TWServerManager.Coupon_URL;

		WWW www = new WWW(URI, form);
		
		// Yielding the WWW object waits until the request completes. A reply without error is
		// parsed as JSON, and a code field whose text parses to 100 requests the message list
		// while still in the play state. A non-numeric code makes int.Parse throw.
		yield return www;

		if (www.error == null)
		{
			JSONObject ret = JSONObjectPool.Get( www.text );
			if (ret.HasField("code"))
			{
				if(( int.Parse( ret.GetField("code").str ) == 100   ) && Game.GameState == Game.GAME_STATE.GAMESTATE_PLAY )
				{
					TWNetResult mailResult = TWNetwork.RequestPacket("TWReqMessageList");
				}
			}
		}
	}
	
	public void RefreshAchievementCallback(RefreshInstanceManager.RefreshInstance inst)
	{
		TWNetResult result = TWNetwork.RequestPacket("TWReqAchievementState");
		result.callback_DealWithResp = (TWNetResult netRslt) => {
			if(netRslt.ReceivedPacketSucceeded == false)
				return;
			
			if( Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_ACHIEVEMENT_POPUP) )
			{
				AchievementPopupState state = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_ACHIEVEMENT_POPUP) as AchievementPopupState;
				state.updateAchievementTabState();
				state.updateAchievementList();
			}
			
		};
		

		// Registers the same refresh key again with its clear time moved on by 86400 seconds (24 ×
		// 60 × 60), so this callback repeats daily.
		RefreshInstanceManager.AddRefreshInstance(inst.key,
												  inst.clear_time + 86400L,
	                                              inst.callback,
	                                              inst.type, 
	                                              inst.timezone
	                                              );
	}

	
	public void RefreshQuarterDayCallback(RefreshInstanceManager.RefreshInstance inst)
	{		
		// Unlike the achievement callback, this one destroys its instance and does not register it
		// again. Share packages have their period decreased only while the player holds at least
		// one package.
		if(inst!= null)
			inst.Destory();
		
		if(UserStat.MyStat.packageDic.Count > 0)
		{
			PackageInstance[] packageInsts =  PackageInstance.GetPackageList(GarsaTo.Package.PackageType.SHARE_PACKAGE);
			foreach(PackageInstance package in packageInsts)
			{
				package.DecreasePeriod();
			}
		}
	}
	
	/// <summary>
	/// Keeps each character above '\n' (code 10) and turns everything else, '\n' included, into
	/// '?'. For example "a\tb" becomes "a?b". A null string throws.
	/// </summary>
	public static string ReplaceUnsupportedCharactersEx(string str)
	{
		StringBuilder sb = new StringBuilder();
		for( int i = 0 ; i < str.Length ; ++i)
		{
			if(str[i].CompareTo('\n') > 0)
			{
				// 유니 코드의 \n 아래는 ? 처리.
				sb.Append(str[i]);
			} else {
				sb.Append('?');
			}
		}
		
		return sb.ToString();
	}
	
	public static string ReplaceUnsupportedCharacters(string str)
	{
		StringBuilder sb = new StringBuilder();
		for( int i = 0 ; i < str.Length ; ++i)
		{
			// Characters missing from the font become '?', except newline, tab, #, brackets,
			// parentheses and comma, which pass through. With 'é' absent from the font, "é(1)"
			// becomes "?(1)" as long as '1' is in the map.
			if(!m_spriteFont.CharMap.ContainsKey(str[i])) {
				// 잘 쓰이나 없는 문자 예외처리.
				if(str[i] == '\n' || str[i] == '\t' || str[i] == '#' || str[i] == '[' || str[i] == ']' || str[i] == '(' || str[i] == ')' || str[i] == ',') {
					sb.Append(str[i]);
				} else {
					sb.Append('?');
				}
			} else {
				sb.Append(str[i]);
			}
		}
		
		return sb.ToString();
	}
	
	public static bool IsContainUnsupportedCharacterEx(string str)
	{
		// The check mirrors ReplaceUnsupportedCharactersEx: null gives false, and the first
		// character at or below '\n' gives true.
		if(str == null)
			return false;
		
		for( int i = 0 ; i < str.Length ; ++i)
		{
			if(str[i].CompareTo('\n') <= 0)
			{
				return true;
			}
		}
		return false;
	}
	
	public static bool IsContainUnsupportedCharacter(string str)
	{
		// No font loaded means nothing counts as unsupported. The same pass-through characters as
		// in ReplaceUnsupportedCharacters are skipped.
		if( m_spriteFont == null )
			return false;
		
		for( int i = 0 ; i < str.Length ; ++i)
		{
			if(!m_spriteFont.CharMap.ContainsKey(str[i])) {
				// 잘 쓰이나 없는 문자 예외처리.
				if(str[i] == '\n' || str[i] == '\t' || str[i] == '#' || str[i] == '[' || str[i] == ']' || str[i] == '(' || str[i] == ')' || str[i] == ',') {
					continue;
				} else {
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Selects the layer set in SetCamera__CullingType. CAMERA_INPUT_TYPE does the same for
	/// SetInputCamera__InUIManager.
	/// </summary>
	public enum CAMERA_CULLING_TYPE
	{
		VILLAGE,
		VILLAGE_BATTLE,
		BATTLE
	}
	
	public enum CAMERA_INPUT_TYPE 
	{
		VILLAGE,
		VILLAGE_BATTLE,
		BATTLE
	}
	
		
	/// <summary>
	/// Type of the static displayType field.
	/// </summary>
	public enum DISPLAY_ASPECT_RATIO_TYPE
	{
		RATIO_16_09,
		RATIO_5_3,
		RATIO_4_3,
		RATIO_1_1
	}
	
	public enum SORT_CLASS 
	{
		CLASS_SORT_ALL,
		CLASS_SORT_KNIGHT,
		CLASS_SORT_MANA,
		CLASS_SORT_ASSASSIN,
		CLASS_SORT_WARRIOR,
		CLASS_SORT_ARCHER,
		CLASS_SORT_SUPPORTER,
		CLASS_SORT_FAIRY,
		CLASS_SORT_EGG,
		CLASS_SORT_AMUT
	}
	
	public enum SORT_STATUS 
	{
		STATUS_SORT_ALL,
		STATUS_SORT_SELECT,
		STATUS_SORT_DIE,
		STATUS_SORT_BATTLE,
		STATUS_SORT_RESTING,
		STATUS_SORT_EXPLORING, // 220608 레전드 채취 상태 추가
		STATUS_SORT_SUCCESS,	// 220608 레전드 채취 상태 추가
		STATUS_SORT_INJURY,
		STATUS_SORT_PERFECT_RECOVERY,
		STATUS_SORT_LOCK,
		STATUS_SORT_SEAL
	}
}
