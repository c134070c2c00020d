/// <summary>
/// A request to the game server, created by TWNetwork from its api name ("TWPacket." + api).
/// MakePacket fills the request's reqdata; DealByServerRet reads the retdata of a successful reply.
/// </summary>
public interface IProtocol
{
	JSONObject MakePacket(JSONObject reqdata, object[] args);

	void DealByServerRet(JSONObject retdata, TWNetResult result);
}
