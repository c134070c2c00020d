/*
 * Lets any instance be tested as a bool: true unless the reference is null.
 */
using UnityEngine;

namespace NordaZa {
	public class Nullable {
		
		public static implicit operator bool(Nullable exists){
			return exists != null;
		}
	}
}
