/*
 * Models one owned jewel: its powerup and extend levels, a single option, its shape and color, and
 * the equipment whose socket holds it. Mount and UnMount keep that back link and refresh the
 * unit's element options only when the equipment itself is worn, so socket and jewel stay paired
 * through TWEquipmentInstance's mount methods. CreateItemStatus fills shape, color and option from
 * the jewel game data found by rsc_id. Several helpers scan the global Game.jewelInstanceDic to
 * count or gather unmounted jewels.
 */
using System.Collections.Generic;
using UnityEngine;


public partial class TWJewelInstance : TWElementSO
{

	public TWJewelInstance()
	{
	}

	public bool IsMounted
	{
		get
		{
			return this.mounted;
		}
	}

	/// <summary>
	/// The refresh runs only along the whole chain of jewel, equipment, worn equipment and unit; a
	/// jewel in equipment that nobody wears just records the link.
	/// </summary>
	public void Mount(TWEquipmentInstance equipmentInstance)
	{
		this.mounted = true;
		this.equipmentInstance = equipmentInstance;
		if (this.equipmentInstance)
		{
			if (this.equipmentInstance.IsMounted)
			{
				if (this.equipmentInstance.unitInstance)
				{
					this.equipmentInstance.unitInstance.RefreshElementOptions();
				}
			}
		}
	}

	/// <summary>
	/// Clears the flag first and the link last, so the refresh still reaches the unit of the
	/// equipment that held the jewel.
	/// </summary>
	public void UnMount()
	{
		this.mounted = false;
		if (this.equipmentInstance)
		{
			if (this.equipmentInstance.IsMounted)
			{
				if (this.equipmentInstance.unitInstance)
				{
					this.equipmentInstance.unitInstance.RefreshElementOptions();
				}
			}
		}
		this.equipmentInstance = null;
	}

	/// <summary>
	/// Clears identity and the equipment link; mounted, the levels and the option stay as they are.
	/// </summary>
	public void Recycle()
	{
		this.id = 0L;
		this.rsc_id = 0;
		this.displayName = string.Empty;
		this.equipmentInstance = null;
	}

	/// <summary>
	/// The option value is cast to int, so 8.9 is written as 8; jewel_extend_skill carries
	/// extendLevel.
	/// </summary>
	public JSONObject CreateJSONObject()
	{
		JSONObject jsonobject = JSONObjectPool.Get();
		jsonobject.AddField("jewel_id", this.id);
		jsonobject.AddField("jewel_rsc_id", this.rsc_id);
		jsonobject.AddField("jewel_powerup_level", this.powerupLevel);
		JSONObject jsonobject2 = jsonobject;
		string name = "jewel_mount_state";
		int num;
		if (this.IsMounted)
		{
			num = 1;
		}
		else
		{
			num = 0;
		}
		jsonobject2.AddField(name, num);
		jsonobject.AddField("jewel_extend_skill", this.extendLevel);
		JSONObject jsonobject3 = JSONObjectPool.Get();
		jsonobject3.AddField("type", (int)this.option.function);
		jsonobject3.AddField("capacity", (int)this.option.value);
		jsonobject.AddField("jewel_base", jsonobject3);
		return jsonobject;
	}

	/// <summary>
	/// Only the jewel's single option can match; any other function gives 0.
	/// </summary>
	public float GetOptionValue(EquipmentOption.OPTION_FUNCTION_TYPE function)
	{
		float result;
		if (this.option.function == function)
		{
			result = this.option.value;
		}
		else
		{
			result = 0f;
		}
		return result;
	}

	public bool isPowerupLvMax()
	{
		return this.powerupLevel < GeneralData.jewel_powerup_lv_max;
	}

	public bool CanGenerateExtendLv1()
	{
		if (this.isPowerupLvMax())
		{
			return false;
		}
		// Counts the other jewels in Game.jewelInstanceDic that are unmounted, at the same
		// powerupLevel, and of the same shape or shape value 6. Three such jewels give true, for
		// example two of the same shape plus one of shape 6.
		int num = 0;
		foreach (KeyValuePair<long, TWJewelInstance> keyValuePair in Game.jewelInstanceDic)
		{
			if (keyValuePair.Key != this.id)
			{
				bool flag = this.shape == keyValuePair.Value.shape || keyValuePair.Value.shape == (GarsaTo.Jewel.JEWEL_SHAPE)6;
				bool flag2 = this.powerupLevel == keyValuePair.Value.powerupLevel;
				bool flag3 = !keyValuePair.Value.IsMounted;
				if (flag && flag2 && flag3)
				{
					num++;
				}
			}
		}
		return num >= 3;
	}

	/// <summary>
	/// First gathers unmounted jewels of the same shape one level below this one, up to four, then
	/// adds unmounted jewels of shape value 6 at that level, in the dictionary's enumeration order.
	/// </summary>
	public TWJewelInstance[] GetExtendLv1Materials()
	{
		List<TWJewelInstance> list = new List<TWJewelInstance>();
		int num = 0;
		foreach (KeyValuePair<long, TWJewelInstance> keyValuePair in Game.jewelInstanceDic)
		{
			bool flag = this.shape == keyValuePair.Value.shape;
			bool flag2 = this.shape == keyValuePair.Value.shape;
			bool flag3 = this.powerupLevel - 1 == keyValuePair.Value.powerupLevel;
			bool flag4 = !keyValuePair.Value.IsMounted;
			if (flag)
			{
				if (flag2 && flag3 && flag4)
				{
					num++;
					list.Add(keyValuePair.Value);
				}
			}
			if (list.Count >= 4)
			{
				break;
			}
		}
		foreach (KeyValuePair<long, TWJewelInstance> keyValuePair2 in Game.jewelInstanceDic)
		{
			bool flag5 = this.powerupLevel - 1 == keyValuePair2.Value.powerupLevel;
			bool flag6 = keyValuePair2.Value.shape == (GarsaTo.Jewel.JEWEL_SHAPE)6 && !keyValuePair2.Value.IsMounted;
			if (flag5 && flag6)
			{
				list.Add(keyValuePair2.Value);
			}
			if (list.Count >= 4)
			{
				if (num == 0)
				{
					list.RemoveAt(0);
				}
				else
				{
					break;
				}
			}
		}
		return list.ToArray();
	}

	/// <summary>
	/// True when any jewel of the shape is unmounted; the scan stops at the first such jewel.
	/// </summary>
	public static bool HasComplete(GarsaTo.Jewel.JEWEL_SHAPE shape)
	{
		foreach (KeyValuePair<long, TWJewelInstance> keyValuePair in Game.jewelInstanceDic)
		{
			if (keyValuePair.Value.shape == shape)
			{
				if (!keyValuePair.Value.IsMounted)
				{
					return true;
				}
			}
		}
		return false;
	}

	public void SetRscId(int rscId)
	{
		this.rsc_id = rscId;
	}

	public bool IsAwakendSkillExitable()
	{
		return this.extendLevel > 0;
	}

	/// <summary>
	/// When the jewel sits in equipment worn by a unit, the unit is asked for its skill of this
	/// package; otherwise the package's first legendSkillRscID is read from AwakenedSkillSys.
	/// </summary>
	public GarsaTo.AwakenedSkill GetAwakendSkill()
	{
		GarsaTo.AwakenedSkill awakenedSkill = null;
		GarsaTo.LegendEffect awakenedSkillPackage = this.GetAwakenedSkillPackage();
		if (this.IsMounted && this.equipmentInstance && this.equipmentInstance.IsMounted && this.equipmentInstance.unitInstance)
		{
			awakenedSkill = this.equipmentInstance.unitInstance.ExistLegendSkill(awakenedSkillPackage);
		}
		else
		{
			awakenedSkill = AwakenedSkillSys.GetData(awakenedSkillPackage.legendSkillRscID[0]);
		}
		return awakenedSkill;
	}

	/// <summary>
	/// An extend level above 0 raises the limit by 10; for example, a data limit of 10 gives 20.
	/// </summary>
	public int GetJewelMaxLevel()
	{
		if (this.IsAwakendSkillExitable())
		{
			return this.JEWEL_MAX_LEVEL + 10;
		}
		return this.JEWEL_MAX_LEVEL;
	}

	/// <summary>
	/// Also picks the entry of the option table in CreateItemStatus.
	/// </summary>
	public int powerupLevel;

	private bool mounted;

	/// <summary>
	/// Copied from extend_skill_template_id by CreateItemStatus; any value above 0 counts as having
	/// an awakened skill.
	/// </summary>
	public int extendLevel;

	public TWEquipmentInstance equipmentInstance;

	public GarsaTo.Jewel.JEWEL_SHAPE shape;

	public GarsaTo.Jewel.JEWEL_COLOR color;

	public EquipmentOption option = new EquipmentOption();

	public int extend_skill_template_id;

	/// <summary>
	/// The powerup limit of a jewel, from the general game data.
	/// </summary>
	private int JEWEL_MAX_LEVEL
	{
		get
		{
			return GeneralData.jewel_powerup_lv_max;
		}
	}

	/// <summary>
	/// The jewel of the game data this instance is made from (by rsc_id), or null.
	/// </summary>
	public GarsaTo.Jewel jewel_data
	{
		get
		{
			GarsaTo.JewelProtocol table = ActiveSkillSys.GetProtocol<GarsaTo.JewelProtocol>();
			GarsaTo.Jewel jewel = null;
			if (table != null && table.__n4bf5122f344554c53bde2ebb != null)
			{
				table.__n4bf5122f344554c53bde2ebb.TryGetValue(this.rsc_id, out jewel);
			}
			return jewel;
		}
	}

	public int Grade
	{
		get
		{
			GarsaTo.Jewel data = this.jewel_data;
			return (data != null) ? data.grade : 0;
		}
	}

	public int sell_price
	{
		get
		{
			GarsaTo.Jewel data = this.jewel_data;
			return (data != null) ? data.sell_price : 0;
		}
	}

	/// <summary>
	/// Gold taken to take the jewel out of its socket.
	/// </summary>
	public int unmount_price
	{
		get
		{
			GarsaTo.Jewel data = this.jewel_data;
			return (data != null) ? data.unmount_price : 0;
		}
	}

	/// <summary>
	/// Gold of one powerup, from the jewel cost table entry of the jewel's grade; 0 when there is none.
	/// </summary>
	public int mn_Upgrade_Price
	{
		get
		{
			GarsaTo.JewelCostProtocol table = ActiveSkillSys.GetProtocol<GarsaTo.JewelCostProtocol>();
			if (table != null && table.__n4bf5122f344554c53bde2ebb != null)
			{
				// Linear scan where the first cost entry whose rarity equals the grade wins; a
				// jewel with no game data has grade 0.
				int grade = this.Grade;
				foreach (GarsaTo.JewelCost cost in table.__n4bf5122f344554c53bde2ebb)
				{
					if (cost.rarity == grade)
					{
						return cost.gold;
					}
				}
			}
			return 0;
		}
	}

	/// <summary>
	/// The result of the last powerup's side effect: how many levels it raised.
	/// </summary>
	public int mnSideEffectRes;

	/// <summary>
	/// The last powerup raised more than one level at once.
	/// </summary>
	public bool IsMultipleEnchant()
	{
		return this.mnSideEffectRes > 1;
	}

	/// <summary>
	/// Builds the jewel's state from its game data once rsc_id, powerupLevel and the extend skill
	/// are set: shape, color, its extend level and its option at the current powerup level.
	/// </summary>
	public void CreateItemStatus()
	{
		// option is replaced before the data check, so a jewel with no game data ends up with a
		// fresh default option and keeps its old shape and color.
		this.extendLevel = this.extend_skill_template_id;
		GarsaTo.Jewel data = this.jewel_data;
		this.option = new EquipmentOption();
		if (data == null)
		{
			return;
		}
		this.shape = (GarsaTo.Jewel.JEWEL_SHAPE)data.jewel_category;
		this.color = (GarsaTo.Jewel.JEWEL_COLOR)data.jewel_color;
		this.option.function = (EquipmentOption.OPTION_FUNCTION_TYPE)data.option_function;
		if (data._option != null && data._option.Count > 0)
		{
			// The level is clamped to the table: level 7 with five entries reads index 4, and a
			// negative level reads 0. A missing or empty table leaves value at its default.
			int index = Mathf.Clamp(this.powerupLevel, 0, data._option.Count - 1);
			this.option.value = data._option[index].SecretKey;
		}
	}

	/// <summary>
	/// The legend effect of the jewel's extend skill, or null.
	/// </summary>
	public GarsaTo.LegendEffect GetAwakenedSkillPackage()
	{
		// Keyed by extend_skill_template_id, not rsc_id; null when the table or the entry is
		// missing.
		GarsaTo.LegendEffectProtocol table = ActiveSkillSys.GetProtocol<GarsaTo.LegendEffectProtocol>();
		GarsaTo.LegendEffect effect = null;
		if (table != null && table.__n4bf5122f344554c53bde2ebb != null)
		{
			table.__n4bf5122f344554c53bde2ebb.TryGetValue(this.extend_skill_template_id, out effect);
		}
		return effect;
	}
}
