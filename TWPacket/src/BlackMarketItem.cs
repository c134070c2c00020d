using System;
using GarsaTo;

/// <summary>
/// One black-market offer: goodsId is the goods id, goodsType its kind, displayGold its gold price and
/// isBought whether it is bought. Of the payloads only the one matching goodsType is set: unit,
/// equipment, jewel, unitTicket, equipmentTicket, jewelTicket.
/// </summary>
public class BlackMarketItem
{
	public int goodsId;
	public TWGoodsType.Type goodsType;
	public int displayGold;
	public bool isBought;

	public TWUnitInstance unit;
	public TWEquipmentInstance equipment;
	public TWJewelInstance jewel;
	public TWUnitTicketInstance unitTicket;
	public TWEquipmentTicketInstance equipmentTicket;
	public TWJewelTicketInstance jewelTicket;

	// 목록 응답이 채우지 않는 상품 종류: UI가 이름(displayName)과 rsc_id, 아이콘만 읽는다.
	public TWGoodsInstance powerupItem;
	public TWGoodsInstance raidTool;
	public TWGoodsInstance weapon;
	public TWGoodsInstance accessory;
	public TWGoodsInstance rscView;

	/// <summary>
	/// Resets every field before the offer is filled.
	/// </summary>
	public void Clear()
	{
		goodsId = 0;
		goodsType = TWGoodsType.Type.None;
		displayGold = 0;
		isBought = false;
		unit = null;
		equipment = null;
		jewel = null;
		unitTicket = null;
		equipmentTicket = null;
		jewelTicket = null;
		powerupItem = null;
		raidTool = null;
		weapon = null;
		accessory = null;
		rscView = null;
	}
}
