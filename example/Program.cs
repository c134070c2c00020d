// The start: the client's boot against the game server named by an argument or TW_SERVER_URL (on this machine).
using System;

namespace Example
{
	/// <summary>
	/// Usage: Example [server-url] [max-frames]. The server address defaults to the setting
	/// TW_SERVER_URL, which the client reads; max-frames 0 (the default) runs until Ctrl+C or
	/// until the game quits.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			int maxFrames = 0;
			foreach (string arg in args)
			{
				int n;
				if (int.TryParse(arg, out n)) maxFrames = n;
				else Environment.SetEnvironmentVariable(TWServerManager.SERVER_URL_SETTING, arg);
			}
			Console.WriteLine("server: " + TWServerManager.Server_URL);

			bool stopped = false;
			Console.CancelKeyPress += (sender, e) =>
			{
				e.Cancel = true;
				stopped = true;
			};

			BootDriver boot = new BootDriver();
			boot.Start();
			boot.Run(maxFrames, b => stopped);
			Console.WriteLine("stopped at frame " + boot.Frame + " in " + boot.State);
			return 0;
		}
	}
}
