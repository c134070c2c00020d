/*
 * Holds one offer of the point market: its product id, goods type and sub-type, price, counts,
 * discount, list position, category, and new and sold-out flags. It also holds references to
 * whichever object stands for the goods, such as a unit, a ticket, equipment, a jewel, a boost
 * item or a TWGoodsInstance. PointMarketInfoList stores these items, tallies them by
 * CategoryIndex, finds them by ListIndex, and calls Destory on each one when it frees the list.
 * Clear empties the fields so the item can be reused, while Destory releases the Unity objects it
 * references.
 */
using System;
using UnityEngine;

public class PointMarketItem 
{
	private int _productID;
	private GarsaTo.TWGoodsType.Type _type;
	private GarsaTo.TWGoodsType.Type _subType;
	private int _price;
	private int _count;
	private int _productCount;
	private int _discount;
	private int _registerIndex;
	private int _categoryIndex;
	private bool _newSect;
	private bool _soldOut;

    //Model & Ticket Instance
    private TWUnitInstance _unitInstance;
    /// <summary>
    /// Destory leaves these two alone; they are dropped only by Clear.
    /// </summary>
    private GarsaTo.Unit _unitData;
    private GarsaTo.UnitFragment _unitFragment;

    //Unit
    private TWUnitTicketInstance _unitTicketInstance;

    //Equipment
    private TWEquipmentTicketInstance _equipTicketInstance;
    private TWEquipmentInstance _equipInstance;

    //Jewel
    private TWJewelTicketInstance _jewelTicketInstance;
    private TWJewelInstance _jewelInstance;

    //Boost Item
    private GarsaTo.BoostItem m_boostItem;

    // 목록 응답(TWReqMarketPointMarketList)이 채우지 않는 상품 종류: UI가 이름(displayName),
    // rsc_id와 아이콘, 정보 팝업만 읽는다.
    public TWGoodsInstance goods_skin_pack;
    public TWGoodsInstance rsc_material;
    public TWGoodsInstance rsc_costume;
    public TWGoodsInstance rsc_deco;
    public TWGoodsInstance rsc_ematerial;
    public TWGoodsInstance TWSocSOData;
    public TWGoodsInstance TWMaterialSOData;
    public TWGoodsInstance TWMonstraSoulSOData;
    public TWGoodsInstance TWGrowthStoneSOData;
    public TWGoodsInstance TWDevelopmentOfGolemSOData;

    public PointMarketItem()
	{
	}

	/// <summary>
	/// Zeroes the scalar fields and drops the object references so the item can describe another
	/// offer. IsNewSect, soldOut and BoostItem keep their values, and nothing is destroyed here, so
	/// Destory has to come first if the referenced Unity objects must go.
	/// </summary>
	public void Clear()
	{
		_productID = 0;
		_type = 0;
		_subType= 0;
		_count = 0;
		_productCount = 0;
		_discount = 0;
		_registerIndex = 0;
		_price = 0;
		_categoryIndex = 0;
        _unitInstance = null;
        _unitData = null;
        _unitFragment = null;
        _unitTicketInstance = null;
        _equipTicketInstance = null;
        _equipInstance = null;
        _jewelTicketInstance = null;
        _jewelInstance = null;
        goods_skin_pack = null;
        rsc_material = null;
        rsc_costume = null;
        rsc_deco = null;
        rsc_ematerial = null;
        TWSocSOData = null;
        TWMaterialSOData = null;
        TWMonstraSoulSOData = null;
        TWGrowthStoneSOData = null;
        TWDevelopmentOfGolemSOData = null;
    }

    /// <summary>
    /// Passes each of the six Unity object references that is set to UnityEngine.Object.Destroy,
    /// which removes the object at the end of the frame. The fields still hold their references
    /// afterwards, and the unit data, fragment, boost item and goods instances are not touched.
    /// </summary>
    public void Destory()
    {
        if (_unitInstance != null)
        {
            UnityEngine.Object.Destroy(_unitInstance);
        }

        if (_unitTicketInstance != null)
        {
            UnityEngine.Object.Destroy(_unitTicketInstance);
        }

        if (_equipTicketInstance != null)
        {
            UnityEngine.Object.Destroy(_equipTicketInstance);
        }

        if (_jewelTicketInstance != null)
        {
            UnityEngine.Object.Destroy(_jewelTicketInstance);
        }

        if (_jewelInstance != null)
        {
            UnityEngine.Object.Destroy(_jewelInstance);
        }

        if (_equipInstance != null)
        {
            UnityEngine.Object.Destroy(_equipInstance);
        }
    }

    /// <summary>
    /// The value is stored in _registerIndex, and GetItemByListIndex matches on it to find this
    /// offer within the list.
    /// </summary>
    public int ListIndex
    {
        get { return _registerIndex; }
        set { _registerIndex = value; }
    }

    /// <summary>
    /// PointMarketInfoList tallies only values 1 to 4, and GetItemFromCategoryAt compares this with
    /// the integer value of the category enum.
    /// </summary>
    public int CategoryIndex
    {
        get { return _categoryIndex; }
        set { _categoryIndex = value; }
    }

    public GarsaTo.TWGoodsType.Type Kind
    {
        get { return _type; }
        set { _type = value; }
    }

    public GarsaTo.TWGoodsType.Type SubKind
    {
        get { return _subType; }
        set { _subType = value; }
    }

    public int Price
    {
        get { return _price; }
        set { _price = value; }
    }

    public int Count
    {
        get { return _count; }
        set { _count = value; }
    }

    public int ProductCount
    {
        get { return _productCount; }
        set { _productCount = value; }
    }

    public int Discount
    {
        get { return _discount; }
        set { _discount = value; }
    }

    public int ProductID
    {
        get { return _productID; }
        set { _productID = value; }
    }

    public bool IsNewSect
    {
        get { return _newSect; }
        set { _newSect = value; }
    }

    public TWUnitInstance UnitInstance
    {
        get { return _unitInstance; }
        set { _unitInstance = value; }
    }
    public GarsaTo.Unit UnitData
    {
        get { return _unitData; }
        set { _unitData = value; }
    }
    public GarsaTo.UnitFragment UnitFragment
    {
        get { return _unitFragment; }
        set { _unitFragment = value; }
    }
    public TWUnitTicketInstance UnitTicket
    {
        get { return _unitTicketInstance; }
        set { _unitTicketInstance = value; }
    }

    public TWEquipmentTicketInstance EquipTicket
    {
        get { return _equipTicketInstance; }
        set { _equipTicketInstance = value; }
    }
    public TWEquipmentInstance EquipItemInstance
    {
        get { return _equipInstance; }
        set { _equipInstance = value; }
    }

    public TWJewelTicketInstance JewelTicket
    {
        get { return _jewelTicketInstance; }
        set { _jewelTicketInstance = value; }
    }
    public TWJewelInstance JewelItemInstance
    {
        get { return _jewelInstance; }
        set { _jewelInstance = value; }
    }
    public GarsaTo.BoostItem BoostItem
    {
        get { return m_boostItem; }
        set { m_boostItem = value; }
    }

    /// <summary>
    /// The currency of the price: the point market sells for honor points, and its list names no
    /// other.
    /// </summary>
    public GarsaTo.TWGoodsType.Type PurchaseType
    {
        // No field backs this property and it has no setter, so every item reports HonorPoint.
        get { return GarsaTo.TWGoodsType.Type.HonorPoint; }
    }

    /// <summary>
    /// The offer is bought out (the server's clear flag, or a purchase made here).
    /// </summary>
    public bool soldOut
    {
        // PointMarketInfoList.IsAllSoldOut reads this flag on every item in the list.
        get { return _soldOut; }
        set { _soldOut = value; }
    }
}
