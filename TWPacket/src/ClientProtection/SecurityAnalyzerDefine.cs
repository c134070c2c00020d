/*
 * Holds static state that is set once in the static constructor: a lock object, two empty memory
 * streams, a lowest value starting at int.MaxValue and a highest at int.MinValue. All fields are
 * readonly, so these values are fixed after type initialization.
 */
using System.IO;

namespace ClientProtection
{
	internal sealed class SecurityAnalyzerDefine
	{
		private static readonly object syncRoot;

		private static readonly int lowestValue;

		private static readonly int highestValue;

		private static readonly MemoryStream firstStream;

		private static readonly MemoryStream secondStream;

		static SecurityAnalyzerDefine()
		{
			SecurityAnalyzerDefine.lowestValue = int.MaxValue;
			SecurityAnalyzerDefine.highestValue = int.MinValue;
			SecurityAnalyzerDefine.firstStream = new MemoryStream(0);
			SecurityAnalyzerDefine.secondStream = new MemoryStream(0);
			SecurityAnalyzerDefine.syncRoot = new object();
		}
	}
}
