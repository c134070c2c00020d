using System;
using UnityEngine;
using GarsaTo;

/// <summary>
/// A booster item as an element; type is its goods type (the booster kind).
/// </summary>
[Serializable]
public class TWBoosterInstance : TWElementSO
{
	public TWGoodsType.Type type;
}
