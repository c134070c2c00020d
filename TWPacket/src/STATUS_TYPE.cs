/// <summary>
/// Which friend list a list container shows.
/// </summary>
public enum STATUS_TYPE
{
	FRIEND,
	INVITED,
}
