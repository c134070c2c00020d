/// <summary>
/// Marks newly got equipment as new, so the equipment lists show its badge until it is looked at.
/// </summary>
public static class GotEquipmentMarkCenter
{
	public static void CheckAndMark(TWEquipmentInstance item)
	{
		if (item == null)
			return;

		if (!Game.newItemList.Contains(item))
			Game.newItemList.Add(item);
	}
}
