/// <summary>
/// Base of the TWReqGetRsc* classes. NetInitHelper creates one by name for each resource in the
/// version list once Game.wtRSC is loaded, and RSCWriteRequestPacket applies that resource to the
/// client's own state. A resource that needs nothing beyond Game.wtRSC keeps the empty default.
/// </summary>
public abstract class IRSCSetter
{
	public virtual void RSCWriteRequestPacket()
	{
	}
}
