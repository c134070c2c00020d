/*
 * Keeps pools of GameObjects keyed by a resource path, in static hashtables behind one shared
 * instance. GetPrefabObj loads each prefab once and caches it. CreateObjectPool fills a stack of
 * inactive copies parked under a GameObjectPool object placed under the common UI. GetPoolObject
 * pops a copy, or instantiates a new one when the stack is empty, and records it in an in-use
 * list; the return methods move objects back onto the stack. A separate table holds a single
 * object per name through CreateObject, GetObject and ReturnObject, and GameUI.uiCommonUI must
 * exist before the first pool parent is made.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TWObjectPoolManager
{
	#region public

	/// <summary>
	/// Protected, so outside code goes through GetInstance. All state is static, so the instance
	/// only gives access to it.
	/// </summary>
	protected TWObjectPoolManager() { }

	/// <summary>
	/// Maps a name to its Stack of idle objects. CreateObjectPool adds it together with the
	/// matching in-use list in _AllPoolGameObjHash.
	/// </summary>
	private static Hashtable _poolManager = new Hashtable();
	static readonly TWObjectPoolManager Instance = new TWObjectPoolManager();

	private static GameObject _GameObjectPool = null;
	private static Hashtable _AllPoolGameObjHash = new Hashtable();
	/// <summary>
	/// Prefab cache by path. A failed load is not stored, so the next call tries Resources.Load
	/// again.
	/// </summary>
	private static Hashtable _objCacheHash = new Hashtable();

	/// <summary>
	/// Apart from the pools: each name maps to a one-slot stack made by CreateObject.
	/// </summary>
	private static Hashtable _AllPoolFleetObjHash = new Hashtable();

	public static TWObjectPoolManager GetInstance()
	{
		return Instance;
	}
	
	public UnityEngine.Object GetPrefabObj( string FileName )
	{
		// An empty name returns null without loading anything.
		if( FileName.Length <= 0 )
		{
			return null;

		}
		UnityEngine.Object Obj = null;
		if( !_objCacheHash.ContainsKey ( FileName ))
		{
			Obj = UnityEngine.Resources.Load(FileName);
			if(Obj != null)
			{
				_objCacheHash.Add( FileName , Obj );
			}
		}
		else
		{
			Obj = (UnityEngine.Object)_objCacheHash[FileName];
		}
		return Obj;
	}

	public GameObject Instantiate( string FileName )
	{
		// The result is null when the loaded asset is not a GameObject.
		GameObject Obj = UnityEngine.Object.Instantiate(GetPrefabObj(FileName) , Vector3.zero , Quaternion.identity ) as GameObject;
		return Obj;
	}

	public void CreateObject( string InstanceName , GameObject ReturnObj )
	{
		// The pool parent is made on first use. The local position (50000, 50000) keeps parked
		// objects far from the UI origin.
		if( _GameObjectPool == null )
		{
			_GameObjectPool = new GameObject("GameObjectPool");

			_GameObjectPool.transform.parent = GameUI.uiCommonUI.transform;
			_GameObjectPool.transform.localPosition = new Vector3(50000f,50000f,0f);
		}

		Stack<GameObject> ReturnStack = new Stack<GameObject>(1);
		
		ReturnObj.transform.parent = _GameObjectPool.transform;
		ReturnObj.transform.localPosition = Vector3.zero;
		ReturnObj.SetActive(false);
		
		ReturnStack.Push( ReturnObj );
		
		// Hashtable.Add throws ArgumentException when the name is already present, so each name
		// can be registered only once.
		_AllPoolFleetObjHash.Add(InstanceName,ReturnStack);
	}
	
	public GameObject GetObject( string InstanceName )
	{
		
		// An unknown name gives null here, and reading Count then throws, so CreateObject must
		// have run for the name first.
		Stack<GameObject> InstanceStack = (Stack<GameObject>)_AllPoolFleetObjHash[InstanceName];

		if( InstanceStack.Count > 0 )
		{
			GameObject InstanceObj = InstanceStack.Pop() ;
			InstanceObj.SetActive(true);
			return InstanceObj ;
		}
		else
		{
			return null;
		}
	}
	/// <summary>
	/// Instance on a specified own object in the pool.
	/// </summary>
	public void ReturnObject( string InstanceName , GameObject ReturnObj )
	{
		// Needs CreateObject to have run for the name, which also guarantees that the pool parent
		// exists.
		Stack<GameObject> ReturnStack = (Stack<GameObject>)_AllPoolFleetObjHash[InstanceName] ;
		
		ReturnObj.transform.parent = _GameObjectPool.transform;
		ReturnObj.transform.localPosition = Vector3.zero;
		ReturnObj.SetActive(false);
		
		ReturnStack.Push( ReturnObj ) ;		
	}

	public void CreateObjectPool( string InstanceName , int Max_Size )
	{
		if( _GameObjectPool == null )
		{
			_GameObjectPool = new GameObject("GameObjectPool");

			_GameObjectPool.transform.parent = GameUI.uiCommonUI.transform;
			_GameObjectPool.transform.localPosition = new Vector3(50000f,50000f,0f);
		}

		//すでに生成されていたら、生成しない
		if (_poolManager.ContainsKey(InstanceName))
		{
			return;
		}

		GameObject InstanceObj ;

		Stack<GameObject> TempStack = new Stack<GameObject>(Max_Size);
		
		// Failed instantiations are skipped, so the stack can hold fewer than Max_Size objects.
		// With Max_Size 0 the pool starts empty.
		for( int i = 0 ; i < Max_Size ; i ++ )
		{
			InstanceObj = Instantiate(InstanceName) as GameObject ;

			if( InstanceObj != null )
			{
				InstanceObj.transform.parent = _GameObjectPool.transform;
				InstanceObj.transform.localPosition = Vector3.zero;
				InstanceObj.SetActive(false);
				
				TempStack.Push( InstanceObj );
			}
			else
			{
				
			}
		}

		// The in-use list starts empty, and only GetPoolObject adds to it.
		List<GameObject> result = new List<GameObject>();
		
		_poolManager.Add( InstanceName , TempStack );
		_AllPoolGameObjHash.Add ( InstanceName , result );
	}

	public GameObject GetPoolObject( string InstanceName )
	{
		// Callers ask by prefab path without setting the pool up first; an unknown name gets an
		// empty pool here, which then grows on demand.
		if( !_poolManager.ContainsKey( InstanceName ) )
		{
			CreateObjectPool( InstanceName , 0 );
		}
		Stack<GameObject> InstanceStack = (Stack<GameObject>)_poolManager[InstanceName];
		List<GameObject>  InstanceList  = (List<GameObject>)_AllPoolGameObjHash[InstanceName];
		GameObject Instance = null;

		// Example: for a pool made with 2 objects, three calls pop and activate the first two. The
		// third instantiates a new object under the pool parent, active as the prefab is.
		// GetPoolUseObjectCount then gives 3 and GetPoolRestObjectCount gives 0.
		if( InstanceStack.Count != 0 )
		{
			Instance = InstanceStack.Pop();

			if( Instance != null )
			{
				Instance.SetActive(true);
			}
			else
			{
				
			}
		}
		else
		{
			Instance = Instantiate( InstanceName );

			if( Instance != null )
			{
				Instance.transform.parent = _GameObjectPool.transform;
				Instance.transform.localPosition = Vector3.zero;
			}
			else
			{

			}
		}

		InstanceList.Add(Instance);
		
		return Instance;
	}

	public int GetPoolRestObjectCount( string InstanceName )
	{
		int count = 0;
		Stack<GameObject> InstanceStack = (Stack<GameObject>)_poolManager[InstanceName];
		// An unknown name gives 0 instead of throwing.
		if (InstanceStack != null) count = InstanceStack.Count;

		return count;
	}

	public int GetPoolUseObjectCount( string InstanceName )
	{
		int count = 0;
		List<GameObject> UseList = (List<GameObject>)_AllPoolGameObjHash[InstanceName];
		if (UseList != null) count = UseList.Count;

		return count;
	}

	/// <summary>
	/// active sets whether the object stays shown while parked. By default it is hidden.
	/// </summary>
	public void ReturnPoolObject( string InstanceName , GameObject ReturnObj , bool active = false)
	{
		if( !_poolManager.ContainsKey( InstanceName ) )
		{
			CreateObjectPool( InstanceName , 0 );
		}
		Stack<GameObject> InstanceStack = (Stack<GameObject>)_poolManager[InstanceName];
		List<GameObject>  InstanceList  = (List<GameObject>)_AllPoolGameObjHash[InstanceName];

		
		if( ReturnObj != null )
		{
			Util.Log(ReturnObj);
			ReturnObj.transform.parent = _GameObjectPool.transform;
			ReturnObj.transform.localPosition = Vector3.zero;
			ReturnObj.SetActive(active);
			
			// The object is pushed whether or not it came from this pool's in-use list, so
			// returning the same object twice puts it on the stack twice.
			InstanceStack.Push( ReturnObj );	

			// Remove returns false for an object that is not in the list, and the result is not
			// used.
			bool isDel = InstanceList.Remove( ReturnObj );
		}
		else
		{
			
		}
	}
	
	public void ReturnPoolObject( string InstanceName , GameObject ReturnObj , Action<GameObject> onCallback )
	{
		// Unlike the other overload, this one does not create a missing pool, so the name must
		// already be registered. The callback runs before the object is reparented and hidden.
		Stack<GameObject> InstanceStack = (Stack<GameObject>)_poolManager[InstanceName];
		List<GameObject>  InstanceList  = (List<GameObject>)_AllPoolGameObjHash[InstanceName];
		
		if( ReturnObj != null )
		{			
			onCallback(ReturnObj);

			ReturnObj.transform.parent = _GameObjectPool.transform;
			ReturnObj.transform.localPosition = Vector3.zero;
			ReturnObj.SetActive(false);
			
			InstanceStack.Push( ReturnObj );
			
			bool isDel = InstanceList.Remove( ReturnObj );
		}
		else
		{
			
		}
	}

	public void ReturnAllObject( string InstanceName )
	{
		Stack<GameObject>  InstanceStack = (Stack<GameObject>)_poolManager[InstanceName];
		List<GameObject>   InstanceList  = (List<GameObject>)_AllPoolGameObjHash[InstanceName];

		// Every handed-out object goes back onto the stack. The list is cleared only after the
		// loop, because changing it inside foreach would throw.
		foreach( GameObject InstanceObj in InstanceList )
		{
			InstanceObj.transform.parent = _GameObjectPool.transform;
			InstanceObj.transform.localPosition = Vector3.zero;;

			InstanceObj.SetActive(false);

			InstanceStack.Push( InstanceObj );
		}

		InstanceList.Clear();
	}

	public void ReturnAllObject( string InstanceName , Action<GameObject> onCallback )
	{
		Stack<GameObject>  InstanceStack = (Stack<GameObject>)_poolManager[InstanceName];
		List<GameObject>   InstanceList  = (List<GameObject>)_AllPoolGameObjHash[InstanceName];

		foreach( GameObject InstanceObj in InstanceList )
		{
			// The callback sees each object while it is still in its in-use position, before it is
			// parked.
			onCallback(InstanceObj);

			InstanceObj.transform.parent = _GameObjectPool.transform;
			InstanceObj.transform.localPosition = Vector3.zero;

			InstanceObj.SetActive(false);

			InstanceStack.Push( InstanceObj );
		}

		InstanceList.Clear();
	}

	/// <summary>
	/// Puts the pooled objects back under the pool object.
	/// </summary>
	/// <param name="InstanceName">Instance name.</param>
	public void ResetPoolParent( string InstanceName )
	{
		Stack<GameObject>  InstanceStack = (Stack<GameObject>)_poolManager[InstanceName];

		// Only idle objects on the stack are reparented. Objects already handed out stay where
		// they are.
		foreach( GameObject InstanceObj in InstanceStack )
		{
			InstanceObj.transform.parent = _GameObjectPool.transform;
		}
	}

	/// <summary>
	/// Remove object on the pool.
	/// </summary>
	/// <param name="InstanceName">Instance name.</param>
	public void DeleteObject( string InstanceName )
	{
		// Drops the pool tables and the cached prefab for the name. The parked GameObjects are not
		// destroyed here and stay under the pool parent, and the CreateObject table is left as it
		// is.
		_poolManager.Remove( InstanceName );
		_AllPoolGameObjHash.Remove( InstanceName );
		_objCacheHash.Remove( InstanceName );
	}

	/// <summary>
	/// Checks to see if the object is in the pool.
	/// </summary>
	/// <param name="InstanceName">Instance name.</param>
	public void CheckActiveObject( string InstanceName )
	{
		Stack<GameObject>  InstanceStack = (Stack<GameObject>)_poolManager[InstanceName] ;
		List<GameObject>   InstanceList  = (List<GameObject>)_AllPoolGameObjHash[InstanceName];

		if( InstanceList != null )
		{
			int count = 0;
			
			foreach( GameObject InstanceObj in InstanceList )
			{
				if( InstanceObj == null )
				{
					count ++;
				}
			}
			
			
		}

		if( InstanceStack != null )
		{
			foreach( GameObject InstanceObj in InstanceStack )
			{
				if( InstanceObj == null )
				{
					
				}
			}
		}
	}
	#endregion
}
