/*
 * Abstract base for one row in a stage list. It holds the stage and its boss icon for subclasses,
 * which connect input in Init and act in Select. Clear releases the boss icon and OnDestroy
 * removes the row's input handler, so a list can destroy this component while keeping the pooled
 * row object.
 */
using UnityEngine;
using GarsaTo;

public abstract class UIStage : MonoBehaviour
{
	protected Stage stage;

	protected UnitIcon boss_icon;

	public abstract void Init(Stage stage, SecretStageInfo secretInfo = null);

	public abstract void Select();

	protected abstract void OnStageButton(ref POINTER_INFO info);

	protected abstract void GotoSelectFriend();

	public void Clear()
	{
		if (this.boss_icon != null)
		{
			this.boss_icon.Clear();
			this.boss_icon.ReleaseObject();
		}
	}

	private void OnDestroy()
	{
		this.stage = null;
		this.boss_icon = null;
		UIListItem component = base.transform.Find("DungeonList").GetComponent<UIListItem>();
		// Removes the same delegate that Init added, so the pooled row object stops calling into
		// the destroyed component.
		component.RemoveInputDelegate(new EZInputDelegate(this.OnStageButton));
	}

	protected void SetDungeonBossUnitIcon(int rsc_id)
	{
		// The icon is built from a throwaway unit record at level 0 and grade 1, with max grade
		// taken from its rarity. It reads stage.boss_icon_rsc rather than the rsc_id argument, so
		// stage must already be set.
		TWUnitInstance twunitInstance = ScriptableObject.CreateInstance<TWUnitInstance>();
		if (!twunitInstance)
		{
			return;
		}
		twunitInstance.id = 0L;
		twunitInstance.rsc_id = this.stage.boss_icon_rsc;
		twunitInstance.level = 0;
		twunitInstance.grade = 1;
		twunitInstance.max_grade = twunitInstance.GetRarity().max_grade;
		twunitInstance.unit_exp = 0;
		twunitInstance.isCodex = false;
		if (!this.boss_icon)
		{
			return;
		}
		this.boss_icon.SetUnit(twunitInstance);
		this.boss_icon.SetSize(150f, 150f);
		this.boss_icon.SetLayer(Game.modelessLayer);
		this.boss_icon.MarkUnitLv(false);
		this.boss_icon.SetInverse(true);
	}
}
