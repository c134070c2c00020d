// Stand-in for the result-with-data callback of the DRATADEX Mercury (notice board) plugin.
public interface IMercuryCallbackWithData
{
	void onMercuryResultWithData(int result, string jsonData);
}
