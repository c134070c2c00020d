/// <summary>
/// 공통보스 던전 클래스
/// 100층 던전과 기사단 던전에서 사용한다
/// </summary>
public sealed class UIWorldBossDungeon : UIDungeon
{
	// ----------------------------------------
	// Properties
	// ----------------------------------------	
	// Energy상태 Text
	private UnityEngine.Transform	energyGroup		; // 공통bg/Energy

	// ----------------------------------------
	// Constructor
	// ----------------------------------------
	/// <summary>
	/// 생성자
	/// </summary>	
	public UIWorldBossDungeon() : base()
	{
	}
	// ----------------------------------------
	// Init
	// ----------------------------------------
	/// <summary>
	/// 던전 Init
	/// </summary>
	public override void Init(GarsaTo.Dungeon p_dungeon)
	{
		// 부모의 Init을 불러준다
		base.Init(p_dungeon);

		// 에너지 정보를 가져온다.
		if ( this.energyGroup == null )
			energyGroup = Util.GetChild<UnityEngine.Transform>(this.transform, "Title/Title/EnergyGroup");

		// Refreshes the counter right after the lookup. If "Title/Title/EnergyGroup" is not found,
		// the counter is never touched.
		this.UpdateTryCount();
	}
	/// <summary>
	/// OnDestroy
	/// </summary>
	void OnDestroy()
	{
		// Drops the reference. Init looks the group up again only while it is null.
		this.energyGroup = null;
	}
	/// <summary>
	/// 시도 횟수 갱신
	/// </summary>
	public void UpdateTryCount()
	{
		if ( this.energyGroup != null )
		{
			// 에너지 정보를 가져온다.			
			int tryCnt = GeneralData.GetGeneralData().worldbossInfo.tryRemaining;

			// 시도 횟수 갱신
			if ( WorldBossInfo.IsShowTryCount() && tryCnt > 0)
			{
				// The counter shows only when attempts remain, IsShowTryCount allows it and the
				// dungeon is open. In every other case it is hidden.
				if ( this.IsLocked() == false )
				{
					// 활성화
					this.energyGroup.gameObject.SetActive(true);	

					// 텍스트 갱신
					SpriteText text = Util.GetChild<SpriteText>(energyGroup, "Text");
					// Shows remaining over maximum attempts. For example, try_count 3 and
					// world_boss_max_try_count 5 give "3/5".
					text.Text = Util.Concat(GeneralData.GetGeneralData().worldbossInfo.tryRemaining.ToString(), "/", GeneralData.GetGeneralData().world_boss_max_try_count.ToString());
				}
				else
					this.energyGroup.gameObject.SetActive(false);
			}
			else
				this.energyGroup.gameObject.SetActive(false);
		}
	}
	// ========================================
	// Private
	// ========================================	
	/// <summary>
	/// 던전 UI를 연다.
	/// </summary>
	protected override void OpenUI()
	{
		// 진행중인 배틀을 종료시킴		
		Battle.Instance.ForceQuit(false);

		// 즉시 인게임으로 진행
		GameUI.Instance.StartCoroutine(BossRaidUIPopupState.OpenBossRaid());
	}
	/// <summary>
	/// 열려도 되는 상황인지 체크
	/// 퀘스트 컨텐츠 개방 조건을 계산
	/// </summary>
	/// <returns></returns>
	protected override bool CheckOpenable()
	{
		// While locked, the toast names the world-boss tutorial start level, and the check reports
		// the dungeon as not openable.
		if ( this.IsLocked() )
		{
			// 잠금 테스트를 알려준다.			
			GameUI.ToastPopupMessege(LocalizedText.GetText("Common_LockContensByLevel", TutorialManager.GetStartLevel(TutorialManager.TutorialType.Worldboss)));
			return false;
		}
		return true;
	}
	/// <summary>
	/// UI를 닫는다.
	/// </summary>
	protected override void CloseUI()
	{
	}
	/// <summary>
	/// UI가 열릴 수 있는가
	/// </summary>
	protected override bool IsLocked()
	{
		// Locked 여부 계산
		return !WorldBossInfo.IsOpen();
	}

	/// <summary>
	/// UI 열기 이펙트
	/// </summary>
	protected override void OpenEffect()
	{
		// 감소한 보스 체력 갱신
		SetNameText();

		// 보스전 Intro를 계산해주는걸 시도한다.
		WorldMapUIPopupState worldMap = (Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI) as WorldMapUIPopupState);
		// Expects the world-map popup sub-state to be a WorldMapUIPopupState, because the as-cast
		// yields null for any other type.
		worldMap.SetBossIntroTime(this);
	}
	/// <summary>
	/// UI 닫기 이펙트
	/// </summary>
	protected override void CloseEffect(bool bImmediately)
	{
		// 즉시 갱신 시킨다.
		UnsetNameText(bImmediately);
	}
	/// <summary>
	/// 이름 텍스트 복구
	/// </summary>
	protected override void ResumeNameText()
	{
		// 보스 체력 Bar 변경 삽입
		UnityEngine.Coroutine ctrlBossBar = StartCoroutine(ContinueNameText());
	}
}
