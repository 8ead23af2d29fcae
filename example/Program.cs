// The start: boots the game from its first scene to the lobby against the server stand-in on
// 127.0.0.1, printing the game's log; exits 0 once the lobby is up.
using System;

public static class Program
{
	// A short member id, as a tester types it on the title screen.
	const string MemberId = "123";
	const float TimeLimitSeconds = 60f;

	// The one argument, if given, is the data folder (PlayerPrefs, persistentDataPath).
	static int Main(string[] args)
	{
		using (GameHost host = new GameHost(args.Length > 0 ? args[0] : null))
		{
			Console.WriteLine("Data folder: " + host.DataFolder);
			bool lobby = host.BootToLobby(MemberId, TimeLimitSeconds);
			foreach (GameServer.RecordedRequest request in host.Server.Requests)
			{
				Console.WriteLine("Server answered: " + request.ApiUrl);
			}
			Console.WriteLine(lobby ? "The lobby is up." : "The lobby did not come up within " + TimeLimitSeconds + " s.");
			return lobby ? 0 : 1;
		}
	}
}
