/*
 * Builds load paths for a font id under Fonts/. The id folder itself names the prefab, and
 * multilingual_material, multilingual_ol_material and font inside that folder name the other
 * assets.
 */
namespace Strings {
	public static class MultilingualBMFont {
		const string ROOT_PATH = "Fonts/";

		public static string getPrefabPath(string id) {
			return Util.Concat(new object[]{ ROOT_PATH, id });
		}

		public static string getMaterialPath(string id) {
			return Util.Concat(new object[]{ ROOT_PATH, id, "/multilingual_material" });
		}

		public static string getMaterialOLPath(string id) {
			return Util.Concat(new object[]{ ROOT_PATH, id, "/multilingual_ol_material" });
		}

		public static string getTexturePath(string id) {
			return Util.Concat(new object[]{ ROOT_PATH, id, "/font" });
		}
	}
}
