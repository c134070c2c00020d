/*
 * Models one owned piece of equipment: its powerup level, up to four jewel sockets, a list of
 * options whose first entry is the base option, and the unit that wears it. Mount and UnMount keep
 * the unit link and ask that unit to refresh its element options. Jewel placement goes through
 * FindSpareSocket and calls the jewel's own Mount or UnMount, so both sides hold a link to each
 * other. Game-data properties look the equipment up by rsc_id on every read, and CreateJSONObject
 * turns the instance into a pooled JSON record.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// One jewel slot of an equipment. Its shape decides which jewels FindSpareSocket places in it, and
/// its state comes only from whether a jewel is held, so the getter yields EMPTY or EXIST and
/// nothing else.
/// </summary>
public class Socket
{
	public Socket()
	{
	}

	public Socket.SOCKET_STATE state
	{
		get
		{
			return (this.jewelInstance != null) ? Socket.SOCKET_STATE.EXIST : Socket.SOCKET_STATE.EMPTY;
		}
	}

	public GarsaTo.Jewel.JEWEL_SHAPE shape;

	public TWJewelInstance jewelInstance;

	public enum SOCKET_STATE
	{
		EMPTY,
		EXIST,
		// 잠긴 소켓: 보석을 넣을 수 없고, 장비를 분해하기 전에 확인한다
		LOCKED
	}
}

public partial class TWEquipmentInstance : TWElementSO
{

	public TWEquipmentInstance()
	{
	}

	/// <summary>
	/// mounted and unitInstance are both set before RefreshElementOptions is called, so the call
	/// runs with this equipment already linked; a null unit leaves it marked mounted with no
	/// refresh.
	/// </summary>
	public void Mount(TWUnitInstance unitInstance)
	{
		this.mounted = true;
		this.unitInstance = unitInstance;
		if (this.unitInstance)
		{
			this.unitInstance.RefreshElementOptions();
		}
	}

	/// <summary>
	/// The flag is cleared first and the link only after the refresh, so the refresh still reaches
	/// the unit that wore the equipment; with no unit there is nothing to refresh.
	/// </summary>
	public void UnMount()
	{
		this.mounted = false;
		if (this.unitInstance)
		{
			this.unitInstance.RefreshElementOptions();
		}
		this.unitInstance = null;
	}

	public bool IsMounted
	{
		get
		{
			return this.mounted;
		}
	}

	/// <summary>
	/// Recycle runs first and empties both lists, so the copy does not append to old entries.
	/// Options and sockets become new objects, but the jewel instances, the unit and
	/// _originEquipment are the same references as in other. No jewel's Mount is called, so each
	/// jewel keeps its own equipment link.
	/// </summary>
	public void DeepCopy(TWEquipmentInstance other)
	{
		this.Recycle();
		this.rsc_id = other.rsc_id;
		this.id = other.id;
		this.powerupLevel = other.powerupLevel;
		this.mounted = other.mounted;
		this.unitInstance = other.unitInstance;
		this.isSynthLevel = other.isSynthLevel;
		this._originEquipment = other._originEquipment;
		foreach (EquipmentOption equipmentOption in other.optionList)
		{
			EquipmentOption equipmentOption2 = new EquipmentOption();
			equipmentOption2.function = equipmentOption.function;
			equipmentOption2.value = equipmentOption.value;
			this.optionList.Add(equipmentOption2);
		}
		foreach (Socket socket in other.socketList)
		{
			Socket socket2 = new Socket();
			socket2.jewelInstance = socket.jewelInstance;
			socket2.shape = socket.shape;
			this.socketList.Add(socket2);
		}
	}

	public int socketCount
	{
		get
		{
			return this.socketList.Count;
		}
	}

	/// <summary>
	/// Reads optionList[0], [1] and [2] as base, option1 and option2 without a count check, so it
	/// needs at least three options; fewer throw an index exception. Option values are cast to int,
	/// so 12.7 is written as 12. Sockets are written as socket1, socket2 and so on, counted from
	/// one.
	/// </summary>
	public JSONObject CreateJSONObject()
	{
		JSONObject jsonobject = JSONObjectPool.Get();
		jsonobject.AddField("equipment_id", this.id);
		jsonobject.AddField("equipment_rsc_id", this.rsc_id);
		jsonobject.AddField("equipment_powerup_level", this.powerupLevel);
		JSONObject jsonobject2 = jsonobject;
		string name = "equipment_mount_state";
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
		jsonobject.AddField("equipment_socket_count", this.socketCount);
		JSONObject jsonobject3 = JSONObjectPool.Get();
		jsonobject3.AddField("type", (int)this.optionList[0].function);
		jsonobject3.AddField("capacity", (int)this.optionList[0].value);
		jsonobject.AddField("base", jsonobject3);
		JSONObject jsonobject4 = JSONObjectPool.Get();
		jsonobject4.AddField("type", (int)this.optionList[1].function);
		jsonobject4.AddField("capacity", (int)this.optionList[1].value);
		jsonobject.AddField("option1", jsonobject4);
		JSONObject jsonobject5 = JSONObjectPool.Get();
		jsonobject5.AddField("type", (int)this.optionList[2].function);
		jsonobject5.AddField("capacity", (int)this.optionList[2].value);
		jsonobject.AddField("option2", jsonobject5);
		for (int i = 0; i < this.socketList.Count; i++)
		{
			Socket socket = this.socketList[i];
			JSONObject jsonobject6 = JSONObjectPool.Get();
			jsonobject6.AddField("mount_state", 0);
			jsonobject6.AddField("jewel_shape", (int)socket.shape);
			jsonobject6.AddField("jewel_id", 0);
			jsonobject.AddField(Util.Concat(new object[]
			{
				"socket",
				(i + 1).ToString()
			}), jsonobject6);
		}
		return jsonobject;
	}

	/// <summary>
	/// Sums the value of every option whose function matches, the base option included. For
	/// example, a base of 10 and an option2 of 5 with the same function give 15, and no match gives
	/// 0. Jewels are not counted here.
	/// </summary>
	public float GetOptionValue(EquipmentOption.OPTION_FUNCTION_TYPE function)
	{
		float num = 0f;
		for (int i = 0; i < this.optionList.Count; i++)
		{
			EquipmentOption equipmentOption;
			if (i == 0)
			{
				equipmentOption = this.BaseOption;
			}
			else
			{
				equipmentOption = this.optionList[i];
			}
			EquipmentOption equipmentOption2 = equipmentOption;
			if (equipmentOption2.function == function)
			{
				num += equipmentOption2.value;
			}
		}
		return num;
	}

	/// <summary>
	/// Adds what each socketed jewel gives for the function; empty sockets add nothing.
	/// </summary>
	public float GetOptionValueByJewelAndTier(EquipmentOption.OPTION_FUNCTION_TYPE function)
	{
		float num = 0f;
		for (int i = 0; i < this.socketCount; i++)
		{
			TWJewelInstance twjewelInstance = this.GetJewelInstance(i);
			if (twjewelInstance != null)
			{
				num += twjewelInstance.GetOptionValue(function);
			}
		}
		return num;
	}

	/// <summary>
	/// Among the socketed jewels of this shape, returns the one with the highest powerupLevel. On a
	/// tie the later socket wins because the test is &lt;=, so level 3 in socket 0 and level 3 in
	/// socket 2 give the jewel of socket 2. Returns null when no jewel has the shape.
	/// </summary>
	public TWJewelInstance GetJewelInstanceWithShape(GarsaTo.Jewel.JEWEL_SHAPE shape)
	{
		TWJewelInstance result = null;
		for (int i = 0; i < this.socketCount; i++)
		{
			if (this.GetJewelInstance(i) != null)
			{
				if (this.GetJewelInstance(i).shape == shape && (!(result != null) || result.powerupLevel <= this.GetJewelInstance(i).powerupLevel))
				{
					result = this.GetJewelInstance(i);
				}
			}
		}
		return result;
	}

	/// <summary>
	/// True only for the odd levels 1, 3, 5, 7 and 9; for example, 4 or 11 give false.
	/// </summary>
	public bool IsPowerupAvailable()
	{
		return this.powerupLevel == 1 || this.powerupLevel == 3 || this.powerupLevel == 5 || this.powerupLevel == 7 || this.powerupLevel == 9;
	}

	public bool IsPowerupLvMax()
	{
		return this.powerupLevel < GeneralData.equipment_powerup_lv_max;
	}

	/// <summary>
	/// Clears identity, level and both lists so the instance can be refilled; the mount flag, the
	/// unit link and the synth fields are left as they are.
	/// </summary>
	public void Recycle()
	{
		this.id = 0L;
		this.rsc_id = 0;
		this.displayName = string.Empty;
		this.powerupLevel = 0;
		this.optionList.Clear();
		this.socketList.Clear();
	}

	/// <summary>
	/// True as soon as any socket holds a jewel; an equipment with no sockets gives false.
	/// </summary>
	public bool HasMountedJewel()
	{
		using (List<Socket>.Enumerator enumerator = this.socketList.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				Socket s = enumerator.Current;
				if (s.state == Socket.SOCKET_STATE.EXIST)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Ids of zero or below return -1 at once, so a recycled jewel with id 0 never matches;
	/// otherwise returns the first socket whose jewel has this id.
	/// </summary>
	public int FindSocketById(long id)
	{
		if (id <= 0L)
		{
			return -1;
		}
		for (int i = 0; i < this.socketList.Count; i++)
		{
			if (this.socketList[i].jewelInstance != null && this.socketList[i].jewelInstance.id == id)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Out-of-range indices, including the -1 returned by the finders, give null instead of
	/// throwing.
	/// </summary>
	public TWJewelInstance GetJewelInstance(int index)
	{
		if (index < 0 || index >= this.socketCount)
		{
			return null;
		}
		return this.socketList[index].jewelInstance;
	}

	/// <summary>
	/// An out-of-range index reads as EMPTY.
	/// </summary>
	public Socket.SOCKET_STATE GetSocketState(int index)
	{
		if (index < 0 || index >= this.socketCount)
		{
			return Socket.SOCKET_STATE.EMPTY;
		}
		return this.socketList[index].state;
	}

	/// <summary>
	/// An out-of-range index gives shape value 0.
	/// </summary>
	public GarsaTo.Jewel.JEWEL_SHAPE GetSocketShape(int index)
	{
		if (index < 0 || index >= this.socketCount)
		{
			return (GarsaTo.Jewel.JEWEL_SHAPE)0;
		}
		return this.socketList[index].shape;
	}

	/// <summary>
	/// Adds at most four sockets; any further call is ignored without notice. A jewel is attached
	/// only when state is EXIST and jewel_id is a key of jewelInstanceDic; otherwise the socket is
	/// added empty with the given shape. The socket is already in the list when the jewel's Mount
	/// links back to this equipment.
	/// </summary>
	public void AddSocket(Socket.SOCKET_STATE state, GarsaTo.Jewel.JEWEL_SHAPE jewel_shape, long jewel_id, Dictionary<long, TWJewelInstance> jewelInstanceDic)
	{
		if (this.socketCount >= 4)
		{
			return;
		}
		TWJewelInstance twjewelInstance = null;
		Socket socket = new Socket();
		socket.shape = jewel_shape;
		if (state == Socket.SOCKET_STATE.EXIST && jewelInstanceDic.ContainsKey(jewel_id))
		{
			twjewelInstance = jewelInstanceDic[jewel_id];
		}
		socket.jewelInstance = twjewelInstance;
		this.socketList.Add(socket);
		if (twjewelInstance)
		{
			twjewelInstance.Mount(this);
		}
	}

	/// <summary>
	/// Null jewels and jewels with no fitting socket are ignored. Mount runs before the shape
	/// check. A socket of shape value 6 then takes the jewel's shape and keeps it afterwards, so
	/// from then on it matches only that shape.
	/// </summary>
	public void MountJewelInstance(TWJewelInstance instance)
	{
		if (instance == null)
		{
			return;
		}
		int num = this.FindSpareSocket(instance);
		if (num == -1)
		{
			return;
		}
		this.socketList[num].jewelInstance = instance;
		instance.Mount(this);
		if (this.socketList[num].shape == (GarsaTo.Jewel.JEWEL_SHAPE)6)
		{
			this.socketList[num].shape = instance.shape;
		}
	}

	/// <summary>
	/// Three passes in order of preference: an empty socket of the jewel's shape, then an empty
	/// socket of shape value 6, then an occupied socket of the jewel's shape, whose reference
	/// MountJewelInstance overwrites. For example, sockets [EXIST with the same shape, EMPTY with
	/// shape 6] give 1, not 0. Returns -1 when none fits.
	/// </summary>
	public int FindSpareSocket(TWJewelInstance instance)
	{
		for (int i = 0; i < this.socketCount; i++)
		{
			Socket socket = this.socketList[i];
			if (socket.state == Socket.SOCKET_STATE.EMPTY && socket.shape == instance.shape)
			{
				return i;
			}
		}
		for (int j = 0; j < this.socketCount; j++)
		{
			Socket socket2 = this.socketList[j];
			if (socket2.state == Socket.SOCKET_STATE.EMPTY && socket2.shape == (GarsaTo.Jewel.JEWEL_SHAPE)6)
			{
				return j;
			}
		}
		for (int k = 0; k < this.socketCount; k++)
		{
			Socket socket3 = this.socketList[k];
			if (socket3.shape == instance.shape && socket3.state == Socket.SOCKET_STATE.EXIST)
			{
				return k;
			}
		}
		return -1;
	}

	/// <summary>
	/// Compares references, not ids; returns -1 for null or for a jewel not held in any socket.
	/// </summary>
	public int FindSocketIndexByJewelInstance(TWJewelInstance jewelInstance)
	{
		if (jewelInstance == null)
		{
			return -1;
		}
		for (int i = 0; i < this.socketCount; i++)
		{
			Socket socket = this.socketList[i];
			if (socket.jewelInstance == jewelInstance)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// The EMPTY check makes sure a jewel is present. The socket is cleared before the jewel's
	/// UnMount, so the unit refresh that UnMount may trigger already sees the socket empty.
	/// </summary>
	public void UnMountJewelByIndex(int index)
	{
		if (index < 0 || index >= this.socketCount)
		{
			return;
		}
		if (this.socketList[index].state == Socket.SOCKET_STATE.EMPTY)
		{
			return;
		}
		TWJewelInstance jewelInstance = this.socketList[index].jewelInstance;
		this.socketList[index].jewelInstance = null;
		jewelInstance.UnMount();
	}

	/// <summary>
	/// Finds the socket by reference and unmounts from it; a jewel not held here changes nothing.
	/// </summary>
	public void UnMountJewelByInstance(TWJewelInstance jewelIntance)
	{
		if (jewelIntance == null)
		{
			return;
		}
		int socketIndex = this.FindSocketIndexByJewelInstance(jewelIntance);
		if (socketIndex == -1)
		{
			return;
		}
		this.UnMountJewelByIndex(socketIndex);
	}

	/// <summary>
	/// Tints by rarity index 1 to 4; with no game data, or with any other index, the result stays
	/// white.
	/// </summary>
	public Color GetColor()
	{
		Color result = new Color(1f, 1f, 1f);
		if (this.rarity == null)
		{
			return result;
		}
		switch ((GarsaTo.Equipment.EQUIPMENT_RARITY)this.rarity.rarity_index)
		{
		case (GarsaTo.Equipment.EQUIPMENT_RARITY)1:
			result.r = 0.84313726f;
			result.g = 0.84313726f;
			result.b = 0.8039216f;
			break;
		case (GarsaTo.Equipment.EQUIPMENT_RARITY)2:
			result.r = 0.54901963f;
			result.g = 0.8627451f;
			result.b = 0.09803922f;
			break;
		case (GarsaTo.Equipment.EQUIPMENT_RARITY)3:
			result.r = 0.50980395f;
			result.g = 0.64705884f;
			result.b = 1f;
			break;
		case (GarsaTo.Equipment.EQUIPMENT_RARITY)4:
			result.r = 0.92941177f;
			result.g = 0.4862745f;
			result.b = 0.105882354f;
			break;
		}
		return result;
	}

	/// <summary>
	/// Fixed tints that do not depend on any instance.
	/// </summary>
	public static Color GetChipColor()
	{
		Color result = new Color(0.9019608f, 0.9019608f, 0.9019608f);
		return result;
	}

	public static Color GetNumbColor()
	{
		Color result = new Color(0.9019608f, 0.9019608f, 0.28235295f);
		return result;
	}

	/// <summary>
	/// Read by IsPowerupAvailable, by the rarity's enhance_level and by the JSON record; Recycle
	/// sets it to 0.
	/// </summary>
	public int powerupLevel;

	/// <summary>
	/// Changed only by Mount, UnMount and DeepCopy, and read through IsMounted.
	/// </summary>
	private bool mounted;

	public TWUnitInstance unitInstance;

	/// <summary>
	/// Set while the equipment stands at a synth level: a powerup reply is then undone on the live
	/// instance by copying _originEquipment back over it.
	/// </summary>
	public bool isSynthLevel;

	public TWEquipmentInstance _originEquipment;

	public List<EquipmentOption> optionList = new List<EquipmentOption>();

	/// <summary>
	/// Private, so sockets change only through this class's methods; AddSocket keeps the count at
	/// four or fewer.
	/// </summary>
	private List<Socket> socketList = new List<Socket>();

	/// <summary>
	/// The basic option, the first of the option list; null while the list is empty.
	/// </summary>
	public EquipmentOption BaseOption
	{
		get
		{
			return (this.optionList.Count > 0) ? this.optionList[0] : null;
		}
	}

	public int equipmentOptionCount
	{
		get
		{
			return this.optionList.Count;
		}
	}

	public bool IsHaveSocket()
	{
		return this.socketCount > 0;
	}

	/// <summary>
	/// The equipment of the game data this instance is made from (by rsc_id), or null.
	/// </summary>
	public GarsaTo.Equipment rsc_info
	{
		get
		{
			// Looked up again on every read, so each game-data property below costs a table
			// lookup; a missing table or rsc_id gives null.
			GarsaTo.EquipmentProtocol table = ActiveSkillSys.GetProtocol<GarsaTo.EquipmentProtocol>();
			GarsaTo.Equipment equipment = null;
			if (table != null && table.__n4bf5122f344554c53bde2ebb != null)
			{
				table.__n4bf5122f344554c53bde2ebb.TryGetValue(this.rsc_id, out equipment);
			}
			return equipment;
		}
	}

	/// <summary>
	/// The rarity of the game data with the enhance level and basic option value; null while the
	/// equipment is not in the data.
	/// </summary>
	public EquipmentRarity rarity
	{
		get
		{
			GarsaTo.Equipment info = this.rsc_info;
			if (info == null)
			{
				return null;
			}
			// A new object is built on each read; effect_value is the base option's value, or 0
			// when there are no options.
			EquipmentRarity result = new EquipmentRarity();
			result.rarity_index = (int)info.rarity;
			result.enhance_level = this.powerupLevel;
			result.effect_value = (this.BaseOption != null) ? this.BaseOption.value : 0f;
			return result;
		}
	}

	public int GradeN
	{
		get
		{
			GarsaTo.Equipment info = this.rsc_info;
			return (info != null) ? info.grade : 0;
		}
	}

	public int Tier
	{
		get
		{
			GarsaTo.Equipment info = this.rsc_info;
			return (info != null) ? info.tier : 0;
		}
	}

	public int sell_price
	{
		get
		{
			GarsaTo.Equipment info = this.rsc_info;
			return (info != null) ? info.sell_price : 0;
		}
	}

	/// <summary>
	/// Gold taken to take the equipment off its unit.
	/// </summary>
	public int unmount_price
	{
		get
		{
			GarsaTo.Equipment info = this.rsc_info;
			return (info != null) ? info.unmount_price : 0;
		}
	}

	/// <summary>
	/// Always gold, whatever the game data says.
	/// </summary>
	public GarsaTo.TWGoodsType.Type unmount_price_type
	{
		get
		{
			return GarsaTo.TWGoodsType.Type.GOLD;
		}
	}

	/// <summary>
	/// Starts the option list anew, so that the base option and option1/option2 read next are
	/// the equipment's only options at its new powerup level.
	/// </summary>
	public void CreateEquipmentOption()
	{
		this.optionList.Clear();
	}

	/// <summary>
	/// An item icon of the equipment with this rsc_id, built on a new GameObject (not pooled).
	/// </summary>
	public static GameObject Create(int rsc_id, float size_x, float size_y, int layer, Camera cam, bool hide = false)
	{
		// Only rsc_id is set on the new instance, so id, level, options and sockets stay at their
		// defaults.
		TWEquipmentInstance equipment = ScriptableObject.CreateInstance<TWEquipmentInstance>();
		equipment.rsc_id = rsc_id;
		GameObject gameObject = new GameObject("sprite");
		ItemIcon icon = gameObject.AddComponent<ItemIcon>();
		icon.SetUseObjectPool(false);
		icon.SetItem(equipment);
		icon.SetSize(size_x, size_y);
		icon.SetLayer(layer);
		icon.SetHidden(hide);
		return gameObject;
	}
}
