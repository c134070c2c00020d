/*
 * Keeps one persistent object that creates module components on itself and tracks them in a list.
 * On the first Start it survives scene loads and builds and starts four modules. buildModule skips
 * any type already in the list, and hasModule finds a type by comparing each module's runtime type
 * name with a fixed string. OnDestroy shuts every module down, then clears the list and the static
 * state so a later builder can initialise again.
 */
using UnityEngine;
using System.Collections.Generic;

public sealed class ModuleBuilder : MonoBehaviour
{
	// Static
	private static ModuleBuilder _instance;
	public static ModuleBuilder instance
	{
		get
		{
			if(_instance == null)
			{
				Object[] found = FindObjectsOfType(typeof(ModuleBuilder));
				foreach(Object obj in found)
				{
					ModuleBuilder mb = obj as ModuleBuilder;
					// The first builder found is taken, then replaced by any later one whose list
					// exists, so an initialised builder wins over one that never ran Start.
					if(mb != null && (_instance == null || mb.moduleList != null))
						_instance = mb;
				}
				if(_instance == null)
					return null;
			}
			return _instance;
		}
	}
	
	private static bool isInitialized = false;
	
	// member
	private List<IModuleManager> moduleList;
	
	/// <summary>
	/// MonoBehaviour.Start
	/// </summary>
	private void Start()
	{
		// The flag is static, so only the first builder to start builds modules; any later copy
		// keeps a null list.
		if(isInitialized == false)
		{
			isInitialized = true;
			
			// create module list
			moduleList = new List<IModuleManager>();
			
			// do not destory on load
			DontDestroyOnLoad(gameObject);
			
			buildModule(MODULE_TYPE.ACTIVE_USER, true);
			buildModule(MODULE_TYPE.PUSH, true);
			buildModule(MODULE_TYPE.MAT, true);
			buildModule(MODULE_TYPE.PARTYTRACK, true);
		}
	}
	
	/// <summary>
	/// MonoBehaviour.OnDestroy
	/// </summary>
	public void OnDestroy()
	{
		// A builder that never initialised owns no modules and leaves the shared flag and instance
		// untouched.
		if(moduleList == null)
			return;
		isInitialized = false;
		
		foreach(IModuleManager mgr in moduleList)
		{
			mgr.destroyModule();
		}
		moduleList.Clear();
		moduleList = null;
		
		_instance = null;
	}
	
	public enum MODULE_TYPE 
	{
		ACTIVE_USER,
		PUSH,
		INAPP,
		MERCURY,
		HUB,
		OFFERWALL,
		GAMECENTER,
		MAT,
		PARTYTRACK,
	}
	
	/// <summary>
	/// モジュールを作る
	/// </summary>
	public void buildModule(MODULE_TYPE type, bool bStart=true)
	{
		// The list is created in Start, so building works only after Start has run.
		if(hasModule(type) == true)
			return;
		
		IModuleManager mgr = null;
		switch(type)
		{
		case MODULE_TYPE.ACTIVE_USER: mgr = gameObject.AddComponent<ActiveUserManager>(); break;
		case MODULE_TYPE.HUB: mgr = gameObject.AddComponent<HubManager>(); break;
		case MODULE_TYPE.PUSH: mgr = gameObject.AddComponent<PushManager>() ;break;
		case MODULE_TYPE.INAPP: mgr = gameObject.AddComponent<InAppManager>() ;break;
		case MODULE_TYPE.MERCURY: mgr = gameObject.AddComponent<MercuryManager>() ;break;
		case MODULE_TYPE.OFFERWALL: mgr = gameObject.AddComponent<OfferwallManager>(); break;
		case MODULE_TYPE.GAMECENTER: mgr = gameObject.AddComponent<GameCenterManager>() ;break;
		case MODULE_TYPE.MAT: mgr = gameObject.AddComponent<MATManager>() ;break;
		case MODULE_TYPE.PARTYTRACK: mgr = gameObject.AddComponent<PartyTrackManager>() ;break;
		}
		
		if(mgr == null)
			return;
			
		moduleList.Add(mgr);
		// With bStart false the module is listed but not started, and the caller must start it.
		if(bStart)
			mgr.startModule();
	}
	
	/// <summary>
	/// モジュールを持っているかどうか
	/// </summary>
	public bool hasModule(MODULE_TYPE type)
	{
		string typeString = string.Empty;
		switch(type)
		{
		case MODULE_TYPE.ACTIVE_USER: typeString = "ActiveUserManager"; break;
		case MODULE_TYPE.HUB: typeString = "HubManager"; break;
		case MODULE_TYPE.PUSH: typeString = "PushManager";break;
		case MODULE_TYPE.INAPP: typeString = "InAppManager";break;
		case MODULE_TYPE.MERCURY: typeString = "MercuryManager";break;
		case MODULE_TYPE.OFFERWALL: typeString = "OfferwallManager"; break;
		case MODULE_TYPE.GAMECENTER: typeString = "GameCenterManager";break;
		case MODULE_TYPE.MAT: typeString = "MATManager";break;
		case MODULE_TYPE.PARTYTRACK: typeString = "PartyTrackManager";break;
		}
		
		foreach(IModuleManager mgr in moduleList)
		{
			// ToString gives the full type name, which includes any namespace, so the plain class
			// names here match only classes declared outside a namespace.
			if(mgr.GetType().ToString() == typeString)
				return true;
		}
		
		return false;
	}
}
