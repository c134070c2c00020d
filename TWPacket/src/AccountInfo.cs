/// <summary>
/// One account as the hub reports it (guest or linked), shown side by side when the player picks
/// which account to keep.
/// </summary>
public class AccountInfo
{
	public int Lv;
	public int PaidGreenPass;
	public int MaxSpeed;
	public int MaxRound;
}
