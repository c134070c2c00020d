/*
 * Defines a serializable ScriptableObject with id and display data, and a plain element holding a
 * resource id and name.
 */
using System;
using UnityEngine;

[Serializable]
public class TWElementSO : ScriptableObject 
{
	public long 	id;
	public int 		rsc_id;
	public string 	displayName;	
}

[Serializable]
public class TWElement 
{
	public int 		rsc_id;
	public string 	rsc_name;
}
