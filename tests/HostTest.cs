using System.Globalization;
using System.IO;
using Host;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What every test class shares: each test starts from a new save, and drives and reads the host's
/// scene by paths.
/// </summary>
public abstract class HostTest
{
	protected HostTest()
	{
		NewSave();
	}

	/// <summary>
	/// A fresh engine and an empty save, in memory or, with file, in that PlayerPrefs file of the
	/// temp folder; ads filled and texts in the invariant culture, as the host sets them by default.
	/// </summary>
	protected static void NewSave(string file = null)
	{
		EngineLoop.Reset();
		com.apptutti.ad.APPTUTTiAds.NoFill = false;
		PlayerPrefs.FilePath = file == null ? null : Path.Combine(Path.GetTempPath(), file + ".json");
		if (file != null)
			File.Delete(PlayerPrefs.FilePath);
		PlayerPrefs.DeleteAll();
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
	}

	/// <summary>
	/// A saved job, the one a player took in Berlin for Bremen with a Container, its trailer hooked or parked.
	/// </summary>
	protected static void SavedJob(bool hooked)
	{
		Prefs.Job.JobID = 1;
		Prefs.Job.Name = "Container";
		Prefs.Job.From = "Berlin";
		Prefs.Job.To = "Bremen";
		Prefs.Job.Km = 390;
		Prefs.Job.Reward = 4000;
		Prefs.IsTrailerContacted = hooked;
	}

	protected static void Do(params string[] commands)
	{
		foreach (string command in commands)
			Commands.Run(command, TextWriter.Null);
	}

	protected static string Text(string path)
	{
		return GameObject.Find(path).GetComponent<Text>().text;
	}

	protected static bool Shown(string path)
	{
		return Scene.Find(path).activeInHierarchy;
	}
}
