using GarsaTo;

namespace TWPacket
{
    /// <summary>
    /// 튜토리얼 업데이트.
    /// </summary>
    public class TWReqTutorialUpdate :  IProtocol
    {
        public TWReqTutorialUpdate()
        {
        }

        /// <summary>
        /// 패킷을 만들기 위해 json object를 넘기는 부분.
        /// </summary>
        /// <param name="sending_json"> Sending_json. </param>
        /// <returns>
        /// 만들고자 하는 json.
        /// </returns>
        public JSONObject MakePacket(JSONObject sending_json, params object[] args)
        {
            // Sends the request unchanged and ignores the reply, so no local tutorial state
            // changes from it.
            return sending_json;
        }

        /// <summary>
        /// 게임 데이터를 불러옴.
        /// </summary>
        /// <param name="responsed_json"> HTTP로 불러운 Json 데이터 넘어옴. </param>
        /// <param name="result"> 통신 결과. </param>
        public void DealByServerRet(JSONObject responsed_json, TWNetResult result)
        {
        }
    }
}
