using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The game's start, held by the first scene and by each level's scene: loads the player's global
/// data and the static data, creates what the session needs and sets it going, then removes its
/// own object, so that saving is allowed from then on.
/// </summary>
public class GameLauncher : MonoBehaviour
{
	public static bool HasGameStarted { get; private set; }

	// The launcher's object while it is in the scene.
	public static GameObject InstanceGameObject { get; private set; }

	void Awake()
	{
		InstanceGameObject = gameObject;

		if (GlobalPlayerData.S.LoadData() == DeserializationResults.CRITICAL_FAILURE)
			FPSPlayer.ReportCorruptedGlobalSave = true;
		// The strings in the language that the global data keeps.
		Locale.Reset();
		loadStaticData();

		// The interface's root and camera, as the scene holds them; the HUD goes under the camera.
		// Made before the game client, so that an unloaded scene takes the HUD away before it.
		GameObject uiRoot = new GameObject("UI Root");
		uiRoot.AddComponent<UIRoot>();
		uiRoot.AddComponent<UICamera>();
		new GameObject("DayController").AddComponent<DayController>();
		new GameObject("MasterSpawner").AddComponent<MasterSpawner>();
		// A location's level holds its streaming grid.
		if (LocationsManager.S.FindLocationData(Application.loadedLevelName) != null)
			new GameObject("Grid").AddComponent<GridStreaming>();
		new GameObject("GameClient").AddComponent<GameClient>();
		// The player with its camera, which renders the scene into a texture, its walker and its
		// collider on the layer that the mobs look for.
		FPSPlayer player = new GameObject("Player").AddComponent<FPSPlayer>();
		player.gameObject.layer = 10;
		player.Collision = player.gameObject.AddComponent<CharacterController>();
		player.FPSWalkerComponent = player.gameObject.AddComponent<FPSWalker>();
		player.mainCamera = new GameObject("Main Camera").AddComponent<Camera>();
		player.mainCamera.gameObject.AddComponent<RenderTextureController>();
		player.mainCamera.transform.parent = player.transform;
		// The anomaly detector that the player carries, with its audio source.
		((GameObject)Instantiate(Resources.Load<GameObject>("AnomalyDetector"))).transform.parent = player.transform;
		// The view: a camera looking at the mesh that shows the player camera's texture, which fills
		// its orthographic view.
		G view = new GameObject("G").AddComponent<G>();
		view.ViewPortCamera = new GameObject("ViewPortCamera").AddComponent<Camera>();
		view.ViewPortCamera.orthographicSize = 0.5f;
		view.ViewRenderedTextureMeshRenderer = new GameObject("ViewRenderedTexture").AddComponent<MeshRenderer>();
		// The secondary map has the anomalies' outbursts and their radiation.
		if (Useful.GetCurrentMapType() == MapTypes.SECONDARY)
		{
			new GameObject("OutburstController").AddComponent<OutburstController>();
			new GameObject("RadiationController").AddComponent<Debuffs.RadiationController>();
		}
		HUD.AddToScene();

		HasGameStarted = true;
		Destroy(gameObject);
	}

	// The cached data sets are read; a set missing from the cache is taken from the data shipped
	// with the game and written to the cache, as on the first start.
	private static void loadStaticData()
	{
		StaticDataManager.S.Load(Path.Combine(NativePlugin.GetDocumentsDirectory(), "Data"));
		bool isSeeded = false;
		foreach (StaticDataFile file in StaticDataManager.S.DataFiles.Values)
		{
			if (file.Data.Length == 0)
			{
				file.Data = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Data", file.FileName));
				isSeeded = true;
			}
		}
		if (isSeeded)
			StaticDataManager.S.FlushDataFiles();
		StaticDataManager.S.Parse();
	}
}
