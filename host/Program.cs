using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// Starts the game scene, or the welcome scene with the argument "welcome", and plays the
	/// commands read from standard input (see Commands) frame by frame. With no input it lets three
	/// seconds pass and prints what the screen shows. PlayerPrefs live in one file between runs: the
	/// option --prefs FILE, else the variable TRUCKGAME_PREFS, else a file in the user's data folder.
	/// The option --no-ads plays a device with no ad fill: no video loads and no interstitial comes.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			Console.OutputEncoding = Encoding.UTF8;
			bool welcome = Array.IndexOf(args, "welcome") >= 0;
			com.apptutti.ad.APPTUTTiAds.NoFill = Array.IndexOf(args, "--no-ads") >= 0;
			int option = Array.IndexOf(args, "--prefs");
			string prefs = option >= 0 && option + 1 < args.Length ? args[option + 1]
				: Environment.GetEnvironmentVariable("TRUCKGAME_PREFS")
				?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TruckGame", "PlayerPrefs.json");
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(prefs)));
			PlayerPrefs.FilePath = prefs;
			PlayerPrefs.Load();

			if (welcome)
				Scenes.BuildWelcome();
			else
				Scenes.BuildGame();
			Console.WriteLine((welcome ? "Welcome" : "Game") + " scene started (PlayerPrefs: " + prefs + ")");

			bool typed = false;
			string line;
			while (Console.IsInputRedirected && (line = Console.ReadLine()) != null)
			{
				typed = true;
				Console.WriteLine("> " + line);
				if (!Commands.Run(line, Console.Out))
					return 0;
			}
			if (!typed)
			{
				string[] shown = welcome
					? new[] { "wait 1", "print Bg", "print UI/Header/Profile", "print UI/EnterName", "print UI/Signing" }
					: new[] { "wait 3", "print Truck/" + Prefs.CurrentTruck, "print UI/StartEngine", "print UI/DashBoard/Fuel/Radial", "print UI/DashBoard/TruckDamage/Radial", "print UI/DashBoard", "print UI/Tutorial(Clone)" };
				foreach (string command in shown)
				{
					Console.WriteLine("> " + command);
					Commands.Run(command, Console.Out);
				}
			}
			while (!Console.IsInputRedirected && (line = Console.ReadLine()) != null)
			{
				if (!Commands.Run(line, Console.Out))
					return 0;
			}
			EngineLoop.Quit();
			return 0;
		}
	}
}
