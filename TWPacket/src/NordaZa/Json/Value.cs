/*
 * Wraps a JSONObject, either parsed from text or given directly, and forwards string-key lookups
 * to it.
 */
namespace NordaZa.Json {
	public class Value {

		//公開メンバ変数
		public JSONObject jsonObject;
		
		//コンストラクタ
		public Value( string jsonstr ){
			jsonObject = new JSONObject( jsonstr );
		}

		public Value( JSONObject json ) {
			jsonObject = json;
		}

		//連想配列
		public JSONObject this[string key] {
			get {
				return jsonObject[key];
			}
		}
	}//class Value

}//namespace NordaZa.Json
