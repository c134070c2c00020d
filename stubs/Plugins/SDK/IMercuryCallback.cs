// Stand-in for the result callback of the DRATADEX Mercury (notice board) plugin.
public interface IMercuryCallback
{
	void onMercuryResult(int result);
}
