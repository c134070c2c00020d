/*
 * Routes Unity log messages into DebugLogList, all tagged ERROR: plain logs pass their text alone,
 * warnings are dropped, and errors, asserts and exceptions get their stack trace appended.
 */
using UnityEngine;


public class TWDebug : object 
{
	public static void TWLog(string strCondition, string strStackTrace, LogType type)
	{
		switch (type) 
		{
			case LogType.Log :
			{
				DebugLogList.Instance.Log(strCondition, DebugLogList.DebugType.ERROR);
				break;
			}

			case LogType.Warning :
			{
				break;
			}

			case LogType.Error :
			case LogType.Assert :
			case LogType.Exception :
			{
				DebugLogList.Instance.Log(strCondition + "\n" + strStackTrace, DebugLogList.DebugType.ERROR);
				break;
			}
		}
	}
}
