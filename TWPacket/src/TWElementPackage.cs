/*
 * Serializable pairing of an element reference with a quantity.
 */
using System;
using UnityEngine;

[Serializable]
public class TWElementPackage 
{
	public TWElement element;
	public int quantity;
}
