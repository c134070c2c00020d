/// <summary>
/// Side icon for one purchasable package, chosen by package_id, which must be set before
/// UpdateState runs. UpdateState looks up the package, keeps its buy_end_time, and starts a
/// once-per-second UpdateByTimer. When the server time passes that end, the timer stops and the
/// icon asks the manager to remove the Package_Icon entry for this id. A click opens the package
/// info popup for the same id.
/// </summary>
public sealed class PackageSideIcon : UnityEngine.MonoBehaviour, ISideIcon
{
	private IconType type;
	private long expiredTime;
	private bool isTimerOn;
	public int package_id;
	private PackageInstance package;
	private void UpdateByTimer()
	{
		// Truncated to int seconds, so removal happens on the first tick where the server time is
		// past the end time.
		int num = (int)(this.expiredTime - TWNetwork.EstimatedCurrentServerTime);
		if (num >= 0)
		{
			return;
		}
		base.CancelInvoke("UpdateByTimer");
		this.isTimerOn = false;
		VillageSideIconManager.Instance.RemoveSideIcon(IconType.Package_Icon, this.package_id);
	}
	/// <summary>
	/// Binds the icon to the package set in package_id and starts the expiry timer once; an id
	/// with no package leaves the icon without a timer.
	/// </summary>
	public void UpdateState()
	{
		this.type = IconType.Package_Icon;
		UIButton button = base.transform.Find("Button").GetComponent<UIButton>();
		button.SetInputDelegate(new EZInputDelegate(this.OnButtonClicked));
		this.package = PackageMgr.Inst().GetPackageForce(this.package_id);
		if (this.package == null)
		{
			return;
		}
		// Calling UpdateState again refreshes the end time without starting a second timer.
		this.expiredTime = this.package.buy_end_time;
		if (!this.isTimerOn)
		{
			base.InvokeRepeating("UpdateByTimer", 0f, 1f);
			this.isTimerOn = true;
		}
	}
	public void OnButtonClicked(ref POINTER_INFO info)
	{
		if (info.evt != POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			return;
		}
		if (TutorialManager.IsTutorialPlaying)
		{
			return;
		}
		if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_EVENT_DUNGEON) || Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_KINGS_AWAKEN))
		{
			return;
		}
		Game.twSound.SE_Play("UI_Button_Choose", false, 1f, 1f);
		// The popup is opened by package_id, even when the lookup found no package.
		PackageInfoPopupState.Open(this.package_id);
	}
}
