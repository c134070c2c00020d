using System;
using GarsaTo;

/// <summary>
/// One black-market offer: pzr is the goods id, goodsType its kind, displayGold its gold price and
/// pzu whether it is bought. Of the payloads only the one matching goodsType is set: unit (pzw),
/// equipment (pzv), jewel (pzx), unit ticket (pzy), equipment ticket (qaa), jewel ticket (pzz).
/// </summary>
public class BlackMarketItem
{
	public int pzr;
	public TWGoodsType.Type goodsType;
	public int displayGold;
	public bool pzu;

	public TWUnitInstance unit;
	public TWEquipmentInstance pzv;
	public TWJewelInstance pzx;
	public TWUnitTicketInstance pzy;
	public TWEquipmentTicketInstance qaa;
	public TWJewelTicketInstance pzz;

	// 목록 응답이 채우지 않는 상품 종류: UI가 이름(displayName)과 rsc_id, 아이콘만 읽는다.
	public TWGoodsInstance powerupItem;
	public TWGoodsInstance raidTool;
	public TWGoodsInstance weapon;
	public TWGoodsInstance accessory;
	public TWGoodsInstance rscView;

	/// <summary>
	/// Resets every field before the offer is filled.
	/// </summary>
	public void col()
	{
		pzr = 0;
		goodsType = TWGoodsType.Type.None;
		displayGold = 0;
		pzu = false;
		unit = null;
		pzv = null;
		pzx = null;
		pzy = null;
		qaa = null;
		pzz = null;
		powerupItem = null;
		raidTool = null;
		weapon = null;
		accessory = null;
		rscView = null;
	}
}
