/// <summary>
/// Toast that tells the player about a skill (e.g. an awakened skill that changed). It is shown in
/// the common toast popup of GameUI; a reward of goodsType shows its amount behind the text.
/// </summary>
public static class SkillInfoToastPopup
{
	public static void ShowSkillInfoToastPopup(string text, string iconName, GarsaTo.TWGoodsType.Type goodsType, int value)
	{
		if (value > 0)
		{
			text = Util.Concat(text, " +", value);
		}
		GameUI.ToastPopupMessege(text, 0);
	}
}
