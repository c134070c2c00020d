// Stand-in for the Partytrack ad-tracking SDK: its calls send nothing.
public static class Partytrack
{
	public static void start(int appId, string appKey)
	{
	}

	public static void sendEvent(int eventId)
	{
	}

	public static void sendPayment(string itemName, int quantity, string currency, double amount)
	{
	}
}
