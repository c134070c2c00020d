// Stand-in for the DRATADEX in-app billing plugin. There is no store here: like the native plugin it
// answers on a later frame through the callbacks, and a purchase answers unpaid through the failure path
// (BUY_FAILED with the store's ERROR code). Only a test's own call sets AnswerPaid; nothing in the program
// does. The target selection answers the store the manager itself names (8); initializing answers the
// asked products; the balance is 0.
using System;
using System.Collections.Generic;
using System.Globalization;
using CommonClass;
using UnityEngine;

public class DRATADEXInAppPlugin : MonoBehaviour
{
	private const int STORE_TARGET = 8;
	private const string STORE_ERROR = "6";

	/// <summary>
	/// When true, a purchase answers paid (PURCHASE_UPDATED) instead of BUY_FAILED. For tests only.
	/// </summary>
	public static bool AnswerPaid = false;

	private IInAppCallback m_callback;
	private readonly Queue<Action> m_answers = new Queue<Action>();

	public void createPlugin()
	{
	}

	public void setCallback(IInAppCallback callback)
	{
		m_callback = callback;
	}

	public void setLogged(bool logged)
	{
	}

	public void iapSelectTarget(ISelectTargetCallback callback)
	{
		m_answers.Enqueue(() => callback.TARGETING_SUCCESS(STORE_TARGET));
	}

	/// <summary>
	/// Answers GET_ITEM_LIST with the asked products (an ItemList[]), priced in this machine's currency.
	/// </summary>
	public void iapInitialize(int target, string[] productIds)
	{
		ItemList[] items = new ItemList[productIds.Length];
		for (int i = 0; i < productIds.Length; i++)
		{
			items[i] = new ItemList();
			items[i].productID = productIds[i];
			items[i].currencyCode = RegionInfo.CurrentRegion.ISOCurrencySymbol;
		}
		IInAppCallback callback = m_callback;
		m_answers.Enqueue(() => callback.GET_ITEM_LIST(string.Empty, 0, string.Empty, string.Empty, items));
	}

	public void iapStoreStart()
	{
	}

	public void iapStoreEnd()
	{
	}

	public void iapUninitialize()
	{
	}

	public void onActivityPaused()
	{
	}

	public void onActivityResumed()
	{
	}

	public void iapBuyItem(string pid, int quantity, string hubuid, string orderKey)
	{
		IInAppCallback callback = m_callback;
		if (AnswerPaid)
		{
			m_answers.Enqueue(() => callback.PURCHASE_UPDATED(pid, quantity, hubuid, orderKey, null));
		}
		else
		{
			ErrorStateValue error = new ErrorStateValue();
			error.errorValue = STORE_ERROR;
			m_answers.Enqueue(() => callback.BUY_FAILED(pid, quantity, hubuid, orderKey, error));
		}
	}

	public void iapBuyFinish()
	{
	}

	public int iapRequestBalance(string uid)
	{
		return 0;
	}

	private void Update()
	{
		// Answers queued while answering go out on the next frame.
		int count = m_answers.Count;
		for (int i = 0; i < count; i++)
		{
			m_answers.Dequeue()();
		}
	}
}
