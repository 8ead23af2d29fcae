// The host's part of the start, as Unity and the player would do it: the data folder, the Resources
// folder, the game-server stand-in, the scene table, typing on the title screen and running frames.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class GameHost : IDisposable
{
	// The managers that DontDestroy_Set keeps with it from scene to scene: found by name, or reached
	// through the instance their Awake sets; SceneManager's loads run on through the Blank scene.
	static readonly Type[] keptManagers = { typeof(LD_HSPController), typeof(NetManager), typeof(MissionManager), typeof(OnlineInfoManager), typeof(IncreaseCoinManager), typeof(ImageURLManager), typeof(StageUnlockData), typeof(SceneManager) };

	// The stage scenes' root objects: the same managers and colliders in each, with the stage's own controller.
	static Type[] StageRoots(Type controller)
	{
		return new[] { typeof(LazyPopupManager), typeof(GlobalBtnManager), typeof(GamePhysics), typeof(GameSave), typeof(CoinColliderFrontController),
			typeof(CoinColliderSideOutController), controller };
	}

	public readonly string DataFolder;
	public readonly string RepositoryRoot;
	public GameServer.GameServer Server;
	public string ServerUrl;

	// A fresh temporary data folder unless one is given.
	public GameHost(string dataFolder = null)
	{
		DataFolder = dataFolder ?? Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Directory.CreateDirectory(DataFolder);
		RepositoryRoot = FindRepositoryRoot(AppContext.BaseDirectory) ?? FindRepositoryRoot(Directory.GetCurrentDirectory());

		EngineHost.Reset();
		EngineHost.DataFolder = DataFolder;
		EngineHost.ResourceFolders = new List<string> { Path.Combine(RepositoryRoot, "002_Inventory", "Resources") };

		// Its objects wake in this order: DontDestroy_Set finds NetManager and MissionManager, SceneManager finds DontDestroy_Set.
		EngineHost.RegisterScene("GameStart", typeof(LD_HSPController), typeof(NetManager), typeof(MissionManager), typeof(OnlineInfoManager), typeof(IncreaseCoinManager),
			typeof(ImageURLManager), typeof(StageUnlockData), typeof(DontDestroy_Set), typeof(SceneManager), typeof(GameStart_Main));
		EngineHost.RegisterScene("GameLogo", typeof(GameLogo_Main));
		EngineHost.RegisterScene("Blank");
		EngineHost.RegisterScene("GameLobby", Layout.GameLobby, typeof(LazyPopupManager), typeof(GlobalBtnManager), typeof(GameLobby_Main));
		EngineHost.RegisterScene("GameNormalStage", Layout.NormalStage, StageRoots(typeof(NormalStageController)));
		EngineHost.RegisterScene("GameBrownSpecialStage", Layout.BrownSpecialStage, StageRoots(typeof(BrownSpecialStageController)));
		EngineHost.RegisterScene("GameSallySpecialStage", Layout.SallySpecialStage, StageRoots(typeof(SallySpecialStageController)));
		Layout.RegisterPrefabs();
	}

	static string FindRepositoryRoot(string folder)
	{
		for (DirectoryInfo directory = new DirectoryInfo(folder); directory != null; directory = directory.Parent)
		{
			if (File.Exists(Path.Combine(directory.FullName, "Assembly-CSharp.sln")))
			{
				return directory.FullName;
			}
		}
		return null;
	}

	// Loads the first scene (its first frame), keeps the managers under DontDestroy_Set as its scene does,
	// and starts the server stand-in with NetManager's packet key; the asset root points at it.
	public void StartGame()
	{
		Application.LoadLevel("GameStart");
		EngineHost.RunFrame();
		foreach (Type manager in keptManagers)
		{
			GameObject.Find(manager.Name).transform.parent = DontDestroy_Set.Instance.transform;
		}

		Server = new GameServer.GameServer(NetManager.Instance.GetPacketKey(), Path.Combine(RepositoryRoot, "002_Inventory", "assetbundle"));
		ServerUrl = Server.Start();
		AssetBundlePatchManager.BundlePath = ServerUrl + "/assetbundle/";
	}

	public bool RunUntilScene(string sceneName, float timeoutSeconds)
	{
		bool loaded = EngineHost.RunUntil(() => Application.loadedLevelName == sceneName, timeoutSeconds);
		Console.WriteLine(loaded ? "Scene " + sceneName + " is up." : "Scene " + sceneName + " did not come up.");
		return loaded;
	}

	// What a player does on the title screen: types the member id and the server URL, then presses Start.
	public void SignIn(string memberId)
	{
		TypeInto("MidInput", memberId);
		TypeInto("Label (Url)", ServerUrl);
		GameObject.Find("Button (Start)").SendMessage("OnClick", SendMessageOptions.RequireReceiver);
	}

	// Selects the field, erases what it holds and types the text, as the keyboard sends it to the field.
	static void TypeInto(string inputName, string text)
	{
		UIInput input = GameObject.Find(inputName).GetComponent<UIInput>();
		input.selected = true;
		input.gameObject.SendMessage("OnInput", new string('\b', input.text.Length) + text, SendMessageOptions.RequireReceiver);
		input.selected = false;
	}

	// From the start to the lobby: leaves the GameLobby scene up, its scripts started, the user data loaded.
	public bool BootToLobby(string memberId, float timeoutSeconds)
	{
		StartGame();
		if (!RunUntilScene("GameLogo", timeoutSeconds))
		{
			return false;
		}
		SignIn(memberId);
		return RunUntilScene("GameLobby", timeoutSeconds);
	}

	public void Dispose()
	{
		if (Server != null)
		{
			Server.Dispose();
		}
	}
}
