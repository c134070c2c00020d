/*
 * Maps an animation stage index to its name. ANI values 0 to 6 follow the order of names, while
 * FINISH (7) has no entry.
 */
namespace Strings {
	public static class UnitActorAnis {
		public const string basePath = "UnitActorAnis/";
		public static string[] names = { "HeroSummon", "HeroSummon_x1", "HeroCasting", "HeroCasting_Boss", "HeroReturn", "HeroReturn_Boss", "HeroDebuff" };

		public static string GetAniName(int stage) {
			// An index outside 0 to 6, FINISH included, throws IndexOutOfRangeException.
			return names[stage];
		}

		public enum ANI {
			SUMMON = 0,
			SUMMON_X1,
			CASTING,
			CASTING_BOSS,
			RETURN,
			RETURN_BOSS,
			DEBUFF,
			FINISH,
		}
	}
}
