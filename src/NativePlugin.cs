// Stand-in for the game's native device plugin: the documents folder is a folder on this machine
// (the GAME_DOCUMENTS environment variable, else a folder under the user's local data), the device
// ID is made once and kept there, and the build version is the game assembly's.
using System;
using System.IO;

public static class NativePlugin
{
	public static string GetDocumentsDirectory()
	{
		string directory = Environment.GetEnvironmentVariable("GAME_DOCUMENTS");
		if (string.IsNullOrEmpty(directory))
			directory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "survival");
		Directory.CreateDirectory(directory);
		return directory;
	}

	public static string GetOpenUDID()
	{
		string path = Path.Combine(GetDocumentsDirectory(), "udid");
		if (!File.Exists(path))
			File.WriteAllText(path, Guid.NewGuid().ToString("N"));
		return File.ReadAllText(path);
	}

	public static string GetBundleBuildVersion()
	{
		return typeof(NativePlugin).Assembly.GetName().Version.ToString();
	}

	// There is no store on this machine to take the player to.
	public static void SendToReviewApp(string appID)
	{
	}
}
