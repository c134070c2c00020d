// The start: the client's boot against the game server named by an argument or TW_SERVER_URL (on this machine), with the player's input lines from standard input.
using System;
using System.Threading;

namespace Example
{
	/// <summary>
	/// Usage: Example [server-url] [max-frames]. The server address defaults to the setting
	/// TW_SERVER_URL, which the client reads; max-frames 0 (the default) runs until Ctrl+C or
	/// until the game quits. Lines read from standard input are the player's input (see InputLines.cs);
	/// once the input has ended after at least one line, the program stops a second after the last
	/// line is done.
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
			int read = 0;
			bool ended = false;
			Thread reader = new Thread(() =>
			{
				string line;
				while ((line = Console.In.ReadLine()) != null)
				{
					read++;
					boot.Input(line);
				}
				ended = true;
			});
			reader.IsBackground = true;
			reader.Start();

			boot.Start();
			int stopAt = 0;
			boot.Run(maxFrames, b =>
			{
				if (stopAt == 0 && ended && read > 0 && b.LinesDone) stopAt = b.Frame + 60;
				return stopped || (stopAt != 0 && b.Frame >= stopAt);
			});
			boot.Flush();
			Console.WriteLine("stopped at frame " + boot.Frame + " in " + boot.State);
			return 0;
		}
	}
}
