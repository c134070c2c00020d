using System.Collections.Generic;

/// <summary>
/// Queue of dialogs (package offers and the like) that interrupt play. Each entry waits for the place its
/// ShowType names: the village runs them when no popup is open, the world map runs its own, and a screen that
/// pushes a ShowType lets only that kind run until it releases it.
/// </summary>
public static class InterruptActionManager
{
	public enum ShowType
	{
		Default,
		AfterQuest,
		CharacterSelect,
		AfterTambourine,
		WorldMapDialog,
		DontCare,
		Event
	}

	private class InterruptAction
	{
		public ShowType type;
		public long resourceId;
		public System.Action<object> action;
		public object param;
	}

	private static List<InterruptAction> actionList = new List<InterruptAction>();
	private static Stack<ShowType> showTypeStack = new Stack<ShowType>();

	public static void Init()
	{
		actionList.Clear();
		showTypeStack.Clear();
	}

	/// <summary>
	/// A resource already waiting is not queued twice. param is handed to action when it runs.
	/// </summary>
	public static void Add(ShowType type, long resourceId, System.Action<object> action, object param)
	{
		foreach (InterruptAction queued in actionList)
		{
			if (queued.resourceId == resourceId)
				return;
		}

		InterruptAction entry = new InterruptAction();
		entry.type = type;
		entry.resourceId = resourceId;
		entry.action = action;
		entry.param = param;
		actionList.Add(entry);
	}

	public static void PushList(ShowType type)
	{
		showTypeStack.Push(type);
	}

	public static void Release()
	{
		if (showTypeStack.Count > 0)
			showTypeStack.Pop();
	}

	/// <summary>
	/// Called every frame in the village. Runs at most one entry, and only while no popup is open.
	/// </summary>
	public static void Execute()
	{
		if (Game.CountSubGameStateStack > 0)
			return;

		if (showTypeStack.Count > 0)
			RunFirst(showTypeStack.Peek());
		else
			RunFirst(null);
	}

	/// <summary>
	/// Called by the world map: runs the first entry that waits for it.
	/// </summary>
	public static void ProcessInterrupt()
	{
		RunFirst(ShowType.WorldMapDialog);
	}

	// Without a type, any entry that does not wait for the world map or an event screen may run. The entry is
	// taken off the queue before its action runs, so the action may queue others.
	private static void RunFirst(ShowType? type)
	{
		for (int i = 0; i < actionList.Count; i++)
		{
			InterruptAction entry = actionList[i];
			bool match = type.HasValue ? entry.type == type.Value : (entry.type != ShowType.WorldMapDialog && entry.type != ShowType.Event);
			if (!match)
				continue;

			actionList.RemoveAt(i);
			if (entry.action != null)
				entry.action(entry.param);
			return;
		}
	}
}
