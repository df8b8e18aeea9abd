// The engine's part for the game, from the start: the first scene, the level of the wasteland
// (a location of the game), holds the game's launcher, frames of 0.02 s run, the application
// quits, and the engine's log is printed with the save reports and the files under the documents
// folder. A level load fills the new scene with a launcher again, as each level's scene holds one.
//
//   dotnet run --project host -- N [M]
//
// N: the frames to run (100 if not given). M: the game's save/load test loop is started with M
// iterations after the first frame, as its debug command would.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		int frames = args.Length > 0 ? int.Parse(args[0]) : 100;
		int saveLoadIterations = args.Length > 1 ? int.Parse(args[1]) : 0;

		Application.LevelContents = (level) =>
		{
			Console.WriteLine("Frame " + Time.frameCount + ": level \"" + level + "\" loaded");
			new GameObject("GameLauncher").AddComponent<GameLauncher>();
		};
		Engine.LoadFirstLevel("wasteland");
		PlayerData data = GameClient.player.PlayerData;
		Console.WriteLine("Started: " + GlobalPlayerData.S.CurrentGameMode + ", map " + GlobalPlayerData.S.CurrentMapID
			+ (data.HasSavedData ? ", save loaded" : ", new player") + ", tutorial over: " + data.IsTutorialOver);

		for (int i = 0; i < frames; i++)
		{
			Engine.Frame();
			if (i == 0 && saveLoadIterations > 0)
				GameClient.S.StartSaveLoadTest(saveLoadIterations);
		}
		Engine.Broadcast("OnApplicationQuit");
		Console.WriteLine("Quit after " + Time.frameCount + " frames");

		Console.WriteLine("Log:");
		foreach (string line in Engine.Log)
			Console.WriteLine("  " + line);
		foreach (FieldInfo field in typeof(FPSPlayer).GetFields(BindingFlags.Public | BindingFlags.Static))
		{
			if (field.Name.StartsWith("Report") && (bool)field.GetValue(null))
				Console.WriteLine("Reported: " + field.Name);
		}
		string documents = NativePlugin.GetDocumentsDirectory();
		Console.WriteLine("Documents (" + documents + "):");
		foreach (string file in Directory.GetFiles(documents, "*", SearchOption.AllDirectories))
			Console.WriteLine("  " + Path.GetRelativePath(documents, file) + " " + new FileInfo(file).Length + " bytes");
	}
}
