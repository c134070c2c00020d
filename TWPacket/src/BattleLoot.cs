/*
 * Holds one battle drop, maps its drop type to a goods type and builds a GameObject to show it.
 * Instances are pooled through the IResetable and IInitable interfaces, and both callbacks return
 * the same fields to an empty state with type DT_MAX. Setting CanPickUp to true passes the loot to
 * Battle.Instance.PickUpLoot. The two public CreateObject methods pick a size, layer and camera
 * for field or boss drops, and the private overload builds the icon from the drop type. The static
 * bag builders choose one of six prefabs by amount bracket, then size it and label it with the
 * amount.
 */
using System;
using UnityEngine;

public class BattleLoot : MemoryManagement.IResetable, MemoryManagement.IInitable
{
	/// <summary>
	/// Values start at 1, so DT_CHARACTER is 1 and each later member is one higher. DT_MAX sits
	/// after the last real type, and OnReset and OnInit store it as the empty value.
	/// </summary>
	public enum DROP_TYPE
	{
		DT_CHARACTER = 1,
		DT_EQUIPMENT,
		DT_JEWEL,
		DT_SP,
		DT_OIL,
		DT_TOWER,
		DT_TIMBER,
		DT_FOOD,
		DT_COIN,
		DT_DIC_EXP,
		DT_SEAL_SCROLL,
		DT_UNSEAL_SCROLL,
		RUBY,
		CRYSTAL,
		MATERIAL,
		FRAGMENT,
		SPECIAL_KEY_FRAGMENT,
		GOLD_KEY_FRAGMENT,
		TICKET,
		UNIT_TICKET,
		EQUIPMENT_TICKET,
		JEWEL_TICKET,
		RELIC,
		ARTIFACT,
		BATTLE_POINT,
		ACTION_POINT,
		FRIEND_POINT,
		DT_MAX
	}

	/// <summary>
	/// The private CreateObject names its objects with the literal "sprite" instead of this
	/// constant, so changing only the constant renames nothing.
	/// </summary>
	private const string BOSS_DROP_NAME = "sprite";

	private bool _can_pickup;

	public long item_id;

	public BattleLoot.DROP_TYPE type;

	public int rsc_id;

	public int group_id;

	public int lv;

	public int item_num;

	public int item_sub_num;

	// The drop as a bonus of the battle: the wave and the unit (slot) that dropped it, how many
	// bonus drops it counts for and how many were dropped. excludedFromBonus marks a drop that no longer counts
	// as a bonus.
	public int waveNo;

	public int slotNum;

	public int bonusNum;

	public int num;

	public bool excludedFromBonus;

	public bool CanPickUp
	{
		// Setting true calls PickUpLoot before _can_pickup is stored, so CanPickUp still reads the
		// old value during that call. Nothing stops a second true from calling it again. Setting
		// false only stores the flag.
		set
		{
			if (value)
			{
				Battle.Instance.PickUpLoot(this);
			}
			this._can_pickup = value;
		}
		get
		{
			return this._can_pickup;
		}
	}

	public BattleLoot()
	{
	}

	/// <summary>
	/// OnReset and OnInit assign identical values, so a field added to one should be cleared in the
	/// other too.
	/// </summary>
	public void OnReset()
	{
		this.item_id = 0L;
		this.type = BattleLoot.DROP_TYPE.DT_MAX;
		this.rsc_id = 0;
		this.group_id = 0;
		this._can_pickup = false;
		this.waveNo = 0;
		this.slotNum = 0;
		this.bonusNum = 0;
		this.num = 0;
		this.excludedFromBonus = false;
	}

	public void OnInit()
	{
		this.item_id = 0L;
		this.type = BattleLoot.DROP_TYPE.DT_MAX;
		this.rsc_id = 0;
		this.group_id = 0;
		this._can_pickup = false;
		this.waveNo = 0;
		this.slotNum = 0;
		this.bonusNum = 0;
		this.num = 0;
		this.excludedFromBonus = false;
	}

	/// <summary>
	/// Twelve types are handled by if checks and ten more by the switch. SPECIAL_KEY_FRAGMENT,
	/// GOLD_KEY_FRAGMENT, TICKET, RELIC, ARTIFACT and DT_MAX fall through to RSC_TYPE_NONE. For
	/// example, DT_TOWER returns TOWERTICKET, and DT_SEAL_SCROLL returns NONE_RUNE.
	/// </summary>
	public static GarsaTo.TWGoodsType.Type ConvertLootType2TwGoodsType(BattleLoot.DROP_TYPE type)
	{
		if (type == BattleLoot.DROP_TYPE.DT_COIN)
		{
			return GarsaTo.TWGoodsType.Type.COIN;
		}
		if (type == BattleLoot.DROP_TYPE.DT_TOWER)
		{
			return GarsaTo.TWGoodsType.Type.TOWERTICKET;
		}
		if (type == BattleLoot.DROP_TYPE.DT_SP)
		{
			return GarsaTo.TWGoodsType.Type.SP;
		}
		if (type == BattleLoot.DROP_TYPE.DT_OIL)
		{
			return GarsaTo.TWGoodsType.Type.OIL;
		}
		if (type == BattleLoot.DROP_TYPE.DT_FOOD)
		{
			return GarsaTo.TWGoodsType.Type.FOOD;
		}
		if (type == BattleLoot.DROP_TYPE.DT_DIC_EXP)
		{
			return GarsaTo.TWGoodsType.Type.DIC_EXP;
		}
		if (type == BattleLoot.DROP_TYPE.DT_SEAL_SCROLL)
		{
			return GarsaTo.TWGoodsType.Type.NONE_RUNE;
		}
		if (type == BattleLoot.DROP_TYPE.DT_UNSEAL_SCROLL)
		{
			return GarsaTo.TWGoodsType.Type.ALL_RUNE;
		}
		if (type == BattleLoot.DROP_TYPE.DT_CHARACTER)
		{
			return GarsaTo.TWGoodsType.Type.CHARACTER;
		}
		if (type == BattleLoot.DROP_TYPE.DT_EQUIPMENT)
		{
			return GarsaTo.TWGoodsType.Type.EQUIPMENT;
		}
		if (type == BattleLoot.DROP_TYPE.DT_JEWEL)
		{
			return GarsaTo.TWGoodsType.Type.JEWEL;
		}
		if (type == BattleLoot.DROP_TYPE.DT_TIMBER)
		{
			return GarsaTo.TWGoodsType.Type.TIMBER;
		}
		// An if check has already returned for every type that reaches this switch from earlier
		// enum values. Only the later members are matched here.
		switch (type)
		{
			case BattleLoot.DROP_TYPE.RUBY: return GarsaTo.TWGoodsType.Type.RUBY;
			case BattleLoot.DROP_TYPE.CRYSTAL: return GarsaTo.TWGoodsType.Type.CRYSTAL;
			case BattleLoot.DROP_TYPE.MATERIAL: return GarsaTo.TWGoodsType.Type.MATERIAL;
			case BattleLoot.DROP_TYPE.FRAGMENT: return GarsaTo.TWGoodsType.Type.Fragment;
			case BattleLoot.DROP_TYPE.UNIT_TICKET: return GarsaTo.TWGoodsType.Type.UNIT_TICKET;
			case BattleLoot.DROP_TYPE.EQUIPMENT_TICKET: return GarsaTo.TWGoodsType.Type.EQUIPMENT_TICKET;
			case BattleLoot.DROP_TYPE.JEWEL_TICKET: return GarsaTo.TWGoodsType.Type.JEWEL_TICKET;
			case BattleLoot.DROP_TYPE.BATTLE_POINT: return GarsaTo.TWGoodsType.Type.BATTLE_POINT;
			case BattleLoot.DROP_TYPE.ACTION_POINT: return GarsaTo.TWGoodsType.Type.ACTION_POINT;
			case BattleLoot.DROP_TYPE.FRIEND_POINT: return GarsaTo.TWGoodsType.Type.FRIEND_POINT;
		}
		return GarsaTo.TWGoodsType.Type.RSC_TYPE_NONE;
	}

	/// <summary>
	/// Field drops are 45 by 45, go on the battle map layer and render through the field camera.
	/// They start hidden (hide is true).
	/// </summary>
	public GameObject CreateObject()
	{
		float bossDropSizeByWidth;
		float bossDropSizeByHeight;
		bossDropSizeByHeight = (bossDropSizeByWidth = 45f);
		return this.CreateObject(bossDropSizeByWidth, bossDropSizeByHeight, Game.battleMapLayer, Game.fieldCam, true);
	}

	/// <summary>
	/// Boss drops are larger at 65 by 65 and go on the battle UI layer with the GUI camera. They
	/// are shown straight away (hide is false).
	/// </summary>
	public GameObject CreateBossDropObject()
	{
		float bossDropSizeByWidth;
		float bossDropSizeByHeight;
		bossDropSizeByHeight = (bossDropSizeByWidth = 65f);
		return this.CreateObject(bossDropSizeByWidth, bossDropSizeByHeight, Game.battleUILayer, Game.guiCam, false);
	}

	/// <summary>
	/// Only types DT_CHARACTER through DT_UNSEAL_SCROLL build anything. Every later type leaves
	/// result null, so callers get null back. size_x and size_y reach only the hero, equipment and
	/// jewel branches. The goods-icon branches use a fixed ITEM_UISIZE_TYPE and ignore them.
	/// </summary>
	private GameObject CreateObject(float size_x, float size_y, int layer, Camera cam, bool hide = false)
	{
		GameObject result = null;
		switch (this.type)
		{
		case BattleLoot.DROP_TYPE.DT_CHARACTER:
		{
			GameObject gameObject = TWUnitInstance.MakeHeroIcon(this.rsc_id, size_x, size_y, layer, cam, hide);
			gameObject.name = "sprite";
			result = gameObject;
			break;
		}
		case BattleLoot.DROP_TYPE.DT_EQUIPMENT:
		{
			GameObject gameObject2 = TWEquipmentInstance.Create(this.rsc_id, size_x, size_y, layer, cam, hide);
			gameObject2.name = "sprite";
			result = gameObject2;
			break;
		}
		case BattleLoot.DROP_TYPE.DT_JEWEL:
		{
			// The jewel icon is built by hand. A TWJewelInstance carries only rsc_id, and its
			// ItemIcon has the object pool turned off, so the icon is a plain new object.
			TWJewelInstance tWJewelInstance = ScriptableObject.CreateInstance<TWJewelInstance>();
			tWJewelInstance.rsc_id = this.rsc_id;
			GameObject gameObject3 = new GameObject("sprite");
			ItemIcon ic = gameObject3.AddComponent<ItemIcon>();
			ic.SetUseObjectPool(false);
			ic.SetItem(tWJewelInstance);
			ic.SetSize(size_x, size_y);
			ic.SetLayer(layer);
			ic.SetHidden(hide);
			ic.MarkJewelLv(false);
			result = gameObject3;
			break;
		}
		case BattleLoot.DROP_TYPE.DT_SP:
		{
			// SP alone uses ITEM_SIZE_SMALL, and every other goods branch uses ITEM_SIZE_XLARGE.
			// The layer is set only on the root object, and SpriteRoot is looked up on the root
			// itself.
			GameObject gameObject4 = TWGoodsTypeInstance.CreateGoodsIcon(GarsaTo.TWGoodsType.Type.SP, TWGoodsTypeInstance.ITEM_UISIZE_TYPE.ITEM_SIZE_SMALL, 0, 0f, 0f, false);
			gameObject4.name = "sprite";
			gameObject4.layer = layer;
			gameObject4.GetComponent<SpriteRoot>().renderCamera = cam;
			gameObject4.GetComponent<SpriteRoot>().Hide(hide);
			result = gameObject4;
			break;
		}
		case BattleLoot.DROP_TYPE.DT_OIL:
		{
			GameObject gameObject5 = TWGoodsTypeInstance.CreateGoodsIcon(GarsaTo.TWGoodsType.Type.OIL, TWGoodsTypeInstance.ITEM_UISIZE_TYPE.ITEM_SIZE_XLARGE, 0, 0f, 0f, false);
			gameObject5.name = "sprite";
			gameObject5.layer = layer;
			gameObject5.GetComponent<SpriteRoot>().renderCamera = cam;
			gameObject5.GetComponent<SpriteRoot>().Hide(hide);
			result = gameObject5;
			break;
		}
		case BattleLoot.DROP_TYPE.DT_TOWER:
		{
			GameObject gameObject6 = TWGoodsTypeInstance.CreateGoodsIcon(GarsaTo.TWGoodsType.Type.TOWERTICKET, TWGoodsTypeInstance.ITEM_UISIZE_TYPE.ITEM_SIZE_XLARGE, 0, 0f, 0f, false);
			gameObject6.name = "sprite";
			gameObject6.layer = layer;
			gameObject6.GetComponent<SpriteRoot>().renderCamera = cam;
			gameObject6.GetComponent<SpriteRoot>().Hide(hide);
			result = gameObject6;
			break;
		}
		case BattleLoot.DROP_TYPE.DT_TIMBER:
		{
			GameObject gameObject7 = TWGoodsTypeInstance.CreateGoodsIcon(GarsaTo.TWGoodsType.Type.TIMBER, TWGoodsTypeInstance.ITEM_UISIZE_TYPE.ITEM_SIZE_XLARGE, 0, 0f, 0f, false);
			gameObject7.name = "sprite";
			gameObject7.layer = layer;
			gameObject7.GetComponent<SpriteRoot>().renderCamera = cam;
			gameObject7.GetComponent<SpriteRoot>().Hide(hide);
			result = gameObject7;
			break;
		}
		case BattleLoot.DROP_TYPE.DT_FOOD:
		{
			GameObject gameObject8 = TWGoodsTypeInstance.CreateGoodsIcon(GarsaTo.TWGoodsType.Type.FOOD, TWGoodsTypeInstance.ITEM_UISIZE_TYPE.ITEM_SIZE_XLARGE, 0, 0f, 0f, false);
			gameObject8.name = "sprite";
			gameObject8.layer = layer;
			gameObject8.GetComponent<SpriteRoot>().renderCamera = cam;
			gameObject8.GetComponent<SpriteRoot>().Hide(hide);
			result = gameObject8;
			break;
		}
		case BattleLoot.DROP_TYPE.DT_COIN:
		{
			GameObject gameObject9 = TWGoodsTypeInstance.CreateGoodsIcon(GarsaTo.TWGoodsType.Type.COIN, TWGoodsTypeInstance.ITEM_UISIZE_TYPE.ITEM_SIZE_XLARGE, 0, 0f, 0f, false);
			gameObject9.name = "sprite";
			gameObject9.layer = layer;
			gameObject9.GetComponent<SpriteRoot>().renderCamera = cam;
			gameObject9.GetComponent<SpriteRoot>().Hide(hide);
			result = gameObject9;
			break;
		}
		case BattleLoot.DROP_TYPE.DT_DIC_EXP:
		{
			// DIC_EXP and both scroll types pass rsc_id to CreateGoodsIcon, while the other goods
			// pass 0. They find SpriteRoot with GetComponentInChildren, which checks the root
			// first and then its children.
			GameObject gameObject10 = TWGoodsTypeInstance.CreateGoodsIcon(GarsaTo.TWGoodsType.Type.DIC_EXP, TWGoodsTypeInstance.ITEM_UISIZE_TYPE.ITEM_SIZE_XLARGE, this.rsc_id, 0f, 0f, false);
			gameObject10.name = "sprite";
			gameObject10.layer = layer;
			gameObject10.GetComponentInChildren<SpriteRoot>().renderCamera = cam;
			gameObject10.GetComponentInChildren<SpriteRoot>().Hide(hide);
			result = gameObject10;
			break;
		}
		case BattleLoot.DROP_TYPE.DT_SEAL_SCROLL:
		{
			GameObject gameObject11 = TWGoodsTypeInstance.CreateGoodsIcon(GarsaTo.TWGoodsType.Type.NONE_RUNE, TWGoodsTypeInstance.ITEM_UISIZE_TYPE.ITEM_SIZE_XLARGE, this.rsc_id, 0f, 0f, false);
			gameObject11.name = "sprite";
			gameObject11.layer = layer;
			gameObject11.GetComponentInChildren<SpriteRoot>().renderCamera = cam;
			gameObject11.GetComponentInChildren<SpriteRoot>().Hide(hide);
			result = gameObject11;
			break;
		}
		case BattleLoot.DROP_TYPE.DT_UNSEAL_SCROLL:
		{
			GameObject gameObject12 = TWGoodsTypeInstance.CreateGoodsIcon(GarsaTo.TWGoodsType.Type.ALL_RUNE, TWGoodsTypeInstance.ITEM_UISIZE_TYPE.ITEM_SIZE_XLARGE, this.rsc_id, 0f, 0f, false);
			gameObject12.name = "sprite";
			gameObject12.layer = layer;
			gameObject12.GetComponentInChildren<SpriteRoot>().renderCamera = cam;
			gameObject12.GetComponentInChildren<SpriteRoot>().Hide(hide);
			result = gameObject12;
			break;
		}
		}
		return result;
	}

	/// <summary>
	/// A zero or negative amount throws a plain Exception, so the check diamond &gt;= 1 below
	/// always holds. The brackets are 1–50 for prefab 100, 51–100 for 101, 101–1000 for 102,
	/// 1001–2000 for 103, 2001–5000 for 104, and 105 above that. For example, 750 loads
	/// "Prefabs/MoneyBag/102".
	/// </summary>
	public static GameObject CreateMoneyBag(int diamond, float size_x, float size_y, string layer, Camera cam, bool hide)
	{
		if (diamond <= 0)
			throw new Exception();
		int spriteId = 0;
		if (diamond >= 1 && diamond <= 50)
		{
			spriteId = 100;
		}
		else if (diamond >= 51 && diamond <= 100)
		{
			spriteId = 101;
		}
		else if (diamond >= 101 && diamond <= 1000)
		{
			spriteId = 102;
		}
		else if (diamond >= 1001 && diamond <= 2000)
		{
			spriteId = 103;
		}
		else if (diamond >= 2001 && diamond <= 5000)
		{
			spriteId = 104;
		}
		else
		{
			spriteId = 105;
		}
		GameObject go = Util.InstantiateGameObject(Util.Concat("Prefabs/MoneyBag/", spriteId.ToString()));
		SpriteRoot sprite = go.GetComponent<SpriteRoot>();
		// Here layer is a layer name resolved with LayerMask.NameToLayer, unlike the int layer the
		// instance CreateObject takes.
		sprite.gameObject.layer = LayerMask.NameToLayer(layer);
		sprite.renderCamera = cam;
		sprite.Hide(hide);
		// The label takes the same layer, camera and hidden state as the bag sprite so the two
		// show and hide together. It displays the raw amount.
		SpriteText text = go.GetComponentInChildren<SpriteText>();
		text.gameObject.layer = LayerMask.NameToLayer(layer);
		text.renderCamera = cam;
		text.Hide(hide);
		text.Text = diamond.ToString();

		// The scale turns the sprite's own size into the requested size. For example, a sprite 100
		// wide with size_x 50 gets an x scale of 0.5.
		go.transform.localScale = new Vector3(size_x / sprite.width, size_y / sprite.height, 1);

		return go;
	}

	/// <summary>
	/// Follows every step of CreateMoneyBag, with the same brackets and the same Prefabs/MoneyBag
	/// folder, so a change to one should be made to the others.
	/// </summary>
	public static GameObject CreateCoinBag(int diamond, float size_x, float size_y, string layer, Camera cam, bool hide)
	{
		if (diamond <= 0)
			throw new Exception();
		int spriteId = 0;
		if (diamond >= 1 && diamond <= 50)
		{
			spriteId = 100;
		}
		else if (diamond >= 51 && diamond <= 100)
		{
			spriteId = 101;
		}
		else if (diamond >= 101 && diamond <= 1000)
		{
			spriteId = 102;
		}
		else if (diamond >= 1001 && diamond <= 2000)
		{
			spriteId = 103;
		}
		else if (diamond >= 2001 && diamond <= 5000)
		{
			spriteId = 104;
		}
		else
		{
			spriteId = 105;
		}
		GameObject go = Util.InstantiateGameObject(Util.Concat("Prefabs/MoneyBag/", spriteId.ToString()));
		SpriteRoot sprite = go.GetComponent<SpriteRoot>();
		sprite.gameObject.layer = LayerMask.NameToLayer(layer);
		sprite.renderCamera = cam;
		sprite.Hide(hide);
		SpriteText text = go.GetComponentInChildren<SpriteText>();
		text.gameObject.layer = LayerMask.NameToLayer(layer);
		text.renderCamera = cam;
		text.Hide(hide);
		text.Text = diamond.ToString();

		go.transform.localScale = new Vector3(size_x / sprite.width, size_y / sprite.height, 1);

		return go;
	}

	/// <summary>
	/// Also matches CreateMoneyBag step for step, including the exception on a zero or negative
	/// amount and the prefab brackets.
	/// </summary>
	public static GameObject CreateBindDiamondBag(int diamond, float size_x, float size_y, string layer, Camera cam, bool hide)
	{
		if (diamond <= 0)
			throw new Exception();
		int spriteId = 0;
		if (diamond >= 1 && diamond <= 50)
		{
			spriteId = 100;
		}
		else if (diamond >= 51 && diamond <= 100)
		{
			spriteId = 101;
		}
		else if (diamond >= 101 && diamond <= 1000)
		{
			spriteId = 102;
		}
		else if (diamond >= 1001 && diamond <= 2000)
		{
			spriteId = 103;
		}
		else if (diamond >= 2001 && diamond <= 5000)
		{
			spriteId = 104;
		}
		else
		{
			spriteId = 105;
		}
		GameObject go = Util.InstantiateGameObject(Util.Concat("Prefabs/MoneyBag/", spriteId.ToString()));
		SpriteRoot sprite = go.GetComponent<SpriteRoot>();
		sprite.gameObject.layer = LayerMask.NameToLayer(layer);
		sprite.renderCamera = cam;
		sprite.Hide(hide);
		SpriteText text = go.GetComponentInChildren<SpriteText>();
		text.gameObject.layer = LayerMask.NameToLayer(layer);
		text.renderCamera = cam;
		text.Hide(hide);
		text.Text = diamond.ToString();

		go.transform.localScale = new Vector3(size_x / sprite.width, size_y / sprite.height, 1);

		return go;
	}
}
