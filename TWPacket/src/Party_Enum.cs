namespace TW_SOCIAL
{
	/// <summary>
	/// Party numbers and kinds as the social (friend) party data count them.
	/// </summary>
	public class Party_Enum
	{
		public enum PartyNumber
		{
			PartyType_Normal = 1,
		}

		public enum PartyType
		{
			PartyType_Normal = 0,
		}
	}
}
