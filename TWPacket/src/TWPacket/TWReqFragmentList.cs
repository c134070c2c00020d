using System;
using System.Linq;

using GarsaTo;

namespace TWPacket
{
    /// <summary>
    /// 조각 리스트 불러오기.
    /// </summary>
    public class TWReqFragmentList :  IProtocol
    {
        public TWReqFragmentList()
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
            return sending_json;
        }

        /// <summary>
        /// 게임 데이터를 불러옴.
        /// </summary>
        /// <param name="responsed_json"> HTTP로 불러운 Json 데이터 넘어옴. </param>
        /// <param name="result"> 통신 결과. </param>
        public void DealByServerRet(JSONObject responsed_json, TWNetResult result)
        {
            TWReqFragmentList.SetFragmentMyData(responsed_json, result);
        }

        /// <summary>
        /// 조각 리스트에 대해 SetMyData.
        /// </summary>
        /// <param name="responsed_json"> HTTP로 불러운 Json 데이터 넘어옴. </param>
        /// <param name="result"> 통신 결과. </param>
        public static void SetFragmentMyData(JSONObject responsed_json, TWNetResult result)
        {
            // A missing field, a null list and null entries are all skipped without error, so a
            // partial reply updates only the fragments it lists.
            if (responsed_json.HasField("fragment_list"))
            {
                JSONObject field = responsed_json.GetField("fragment_list");
                if (field != null && field.type != JSONObject.Type.NULL)
                {
                    int i = 0;
                    while (i < field.Count)
                    {
                        JSONObject jSONObject = field[i];
                        if (jSONObject != null && jSONObject.type != JSONObject.Type.NULL)
                        {
                            // Numbers arrive as doubles and are truncated to int, for example 3.0
                            // becomes 3. fragment_type is the numeric TWGoodsType value.
                            TWGoodsType.Type a_type = (TWGoodsType.Type)((int)jSONObject.GetField("fragment_type").n);
                            int a_rscId = (int)jSONObject.GetField("fragment_rsc_id").n;
                            int a_cnt = (int)jSONObject.GetField("fragment_count").n;
                            UserStat.MyStat.SetFragment(a_type, a_rscId, a_cnt);
                        }
                        i++;
                    }
                }
            }
        }
    }
}
