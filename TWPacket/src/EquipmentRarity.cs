/// <summary>
/// Where a piece of equipment stands for sorting: the rarity of its game data (as an index),
/// its enhance level and the value of its basic option. TWEquipmentInstance.rarity builds it.
/// </summary>
public class EquipmentRarity
{
	public int rarity_index;
	public int enhance_level;
	public float effect_value;
}
