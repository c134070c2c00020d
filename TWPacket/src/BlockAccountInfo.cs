/// <summary>
/// One block placed on the account, with its kind, reason and period (server seconds).
/// </summary>
public class BlockAccountInfo
{
	public enum BLOCK_TYPE
	{
		NONE,
		LOGIN,
		CHAT,
	}

	public enum BLOCK_REASON
	{
		NONE,
		HACKING,
		ABUSE,
		BUG_USE,
		PAYMENT,
		ETC,
	}

	public BLOCK_TYPE blockType;
	public BLOCK_REASON blockReason;
	public long blockStartTime;
	public long BlockEndTime;

	public string GetBlockReasonString()
	{
		return LocalizedText.GetText("BlockAccountInfo_Reason_" + blockReason.ToString());
	}
}
