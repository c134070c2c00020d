/*
 * Holds two small constant sets: tag names all starting with "tag_", and a folder prefix for text
 * resources.
 */
namespace Strings
{
	public static class Tags
	{
		public const string TagBattleUnit = "tag_BattleUnit";
		public const string TagWorking = "tag_WorkingActor";
		public const string TagBattleUI = "tag_BattleUI";
		public const string TagBlackMarket = "tag_BlackMarket";
		public const string TagGround = "tag_Ground";
		public const string TagPartySlot = "tag_PartySlot";
		public const string TagBubble = "tag_Bubble";
	}

	public static class Texts
	{
		/// <summary>
		/// Ends with "/", so a file name is appended directly.
		/// </summary>
		public const string Path = "Texts/";
	}
}
