using System;
using UnityEngine;
using GarsaTo;

/// <summary>
/// A goods item (tickets and the like) as an element; type is its goods type.
/// </summary>
[Serializable]
public class TWGoodsInstance : TWElementSO
{
	public TWGoodsType.Type type;
}
