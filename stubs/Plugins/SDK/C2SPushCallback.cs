// Stand-in for the callback of the C2S push plugin (PushManager's PushCallback).
public interface C2SPushCallback
{
	void onReceivedGCMPush(int pushID, int remainPushCallback);
	void onReceivedLocalPush(int pushID, int remainPushCallback);
}
