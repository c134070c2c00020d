using System;
using System.Collections.Generic;

/// <summary>
/// The account's exploration decks, keyed by exploration rsc id, and the units sent on them.
/// </summary>
public class ExploreSet
{
	public Dictionary<int, ExploreDeck> ExploreDeckLists = new Dictionary<int, ExploreDeck>();
	public bool heroPubOpened;
	public bool isLoaded;

	/// <summary>
	/// Start of reading the explore state: every deck is emptied before the units are read again.
	/// </summary>
	public void BeginRead()
	{
		foreach (ExploreDeck deck in ExploreDeckLists.Values)
			deck.ClearUnits();
	}

	/// <summary>
	/// End of reading the explore state: the decks now match the server.
	/// </summary>
	public void EndRead()
	{
		foreach (ExploreDeck deck in ExploreDeckLists.Values)
			deck.MarkSaved();
		isLoaded = true;
	}

	public bool IsExistInExplore(long unitId)
	{
		foreach (ExploreDeck deck in ExploreDeckLists.Values)
		{
			if (deck.HasUnit(unitId))
				return true;
		}
		return false;
	}

	/// <summary>
	/// Number of explorations that have units set.
	/// </summary>
	public int QueryCount()
	{
		int count = 0;
		foreach (ExploreDeck deck in ExploreDeckLists.Values)
		{
			if (!deck.IsEmpty())
				count++;
		}
		return count;
	}

	/// <summary>
	/// Takes the unit out of the exploration team it is in and saves the decks; the action runs
	/// once the server answered (at once when the unit is in none).
	/// </summary>
	public void RemoveUserBattleTeamState(long unitId, Action onDone)
	{
		bool removed = false;
		foreach (ExploreDeck deck in ExploreDeckLists.Values)
		{
			if (deck.HasUnit(unitId))
			{
				deck.RemoveSupportUnit(unitId);
				removed = true;
			}
		}

		if (removed)
		{
			SaveExploreDeck(onDone);
		}
		else if (onDone != null)
		{
			onDone();
		}
	}

	/// <summary>
	/// Sends every deck to the server (TWReqExploreSetting); the action runs after a successful
	/// answer.
	/// </summary>
	public void SaveExploreDeck(Action onSaved)
	{
		JSONObject settingList = JSONObjectPool.Get();
		foreach (ExploreDeck deck in ExploreDeckLists.Values)
			settingList.Add(deck.ToJSON());

		TWNetwork.RequestPacket("TWReqExploreSetting", settingList).callback_DealWithResp = delegate(TWNetResult result)
		{
			if (result.ReceivedPacketSucceeded && onSaved != null)
				onSaved();
		};
	}
}
