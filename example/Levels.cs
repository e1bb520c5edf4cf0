// The host's part: builds the levels "BeginGame" and "GameMap" in code, with what Unity's scene
// files would hold for the scripts to look up and read. The art is blank placeholders.
using UnityEngine;

public static class Levels
{
	public static void Register()
	{
		// Levels must be registered before the first Host.Frame that handles a LoadLevel, because
		// Frame calls the builder by name and an unknown name throws from the dictionary lookup.
		Host.RegisterLevel("BeginGame", BuildBeginGame);
		Host.RegisterLevel("GameMap", BuildGameMap);
	}

	/// <summary>
	/// Each builder runs inside Host.Frame after the scene list has been replaced, so every object
	/// it creates belongs to the new level; objects join the scene in the order they are made, and
	/// Start runs in that order.
	/// </summary>
	static void BuildBeginGame()
	{
		new GameObject("Main Camera").AddComponent<Camera>();
		MainMenuGUI menu = new GameObject("MainMenuGUI").AddComponent<MainMenuGUI>();
		// AddComponent already sent Awake on this live object before these assignments; Start, at
		// the next Host.Frame, is the first message that sees them.
		menu.logo = Blank("logo", 512, 128);
		menu.blackTex = Blank("blackTex");
		menu.guiSkin = new GUISkin();
		menu.gameLoadDelay = 1;
		menu.battleButtonYOffset = 0.6f;
	}

	// Globals and GameController come before ControlMatrix, whose Start spawns the first units.
	static void BuildGameMap()
	{
		GameObject cam = new GameObject("Main Camera");
		cam.transform.position = new Vector3(0, 10, 0);
		// Seen from 10 units up with orthographicSize 5, the 768-pixel screen spans 10 world
		// units, about 76.8 pixels per unit, so pixel (588.8, 384) maps to world x 1, z 0.
		cam.AddComponent<Camera>().orthographicSize = 5;

		Globals globals = new GameObject("Globals").AddComponent<Globals>();
		// Prefabs are not live, so their Unit gets neither Awake nor Start; only copies made by
		// Instantiate take part in the game.
		globals.SoldierTeamClasses = new GameObject[] { UnitPrefab("Soldier") };
		globals.WizardTeamClasses = new GameObject[] { UnitPrefab("Wizard") };
		globals.respawnPoints = 100;

		GameController controller = new GameObject("GameController").AddComponent<GameController>();
		controller.bPlayer2isCPU = true;
		controller.AIControllerGO = Host.MakePrefab("AIPlayerController");
		controller.AIControllerGO.AddComponent<AIPlayerController>();

		new GameObject("Helpers").AddComponent<Helpers>();

		// Named AbilityHit, the default abilityEffectName that Unit passes to PlayParticleEffect.
		GameObject effect = Host.MakePrefab("AbilityHit");
		effect.AddComponent<ParticleSystem>();
		new GameObject("ParticleSystemManager").AddComponent<ParticleSystemManager>().ParticlePrefabs = new GameObject[] { effect };

		new GameObject("ObjectPoolManager").AddComponent<ObjectPoolManager>().objectPrefabs = new GameObject[] { Host.MakePrefab("Projectile") };

		Child(new GameObject("TargetingObject"), "Projector").AddComponent<Projector>();
		Child(new GameObject("TargetingObject_CPU"), "Projector").AddComponent<Projector>();

		GameObject waypoint = Host.MakePrefab("Waypoint");
		// Clone copies the tag, so instances are found by FindGameObjectsWithTag, which skips the
		// prefab itself because it only returns live objects.
		waypoint.tag = "waypoint";
		waypoint.AddComponent<Waypoint>().wpVisMats = new Material[] { new Material { name = "Player1" }, new Material { name = "Player2" } };
		// The beacon's root is the prefab, so it is not live either; Clone gives each instance its
		// own copy.
		Child(waypoint, "beacon").AddComponent<Renderer>();
		ControlMatrix matrix = new GameObject("ControlMatrix").AddComponent<ControlMatrix>();
		matrix.waypointGO = waypoint;
		// GetStyle on this skin finds SpawnButton case-insensitively; any other name gives label,
		// button or a blank style.
		matrix.guiSkin = Skin("SpawnButton");

		GameGUI gui = new GameObject("GameGUI").AddComponent<GameGUI>();
		gui.basicTextures = new GameGUI.BasicTextures { whiteTex = Blank("whiteTex"), blackTex = Blank("blackTex"),
			halfBlackTex = Blank("halfBlackTex"), redTex = Blank("redTex"), yellowTex = Blank("yellowTex"), greenTex = Blank("greenTex") };
		gui.hudTextures = new GameGUI.HUDTextures { overlay = Blank("overlay"), progressBarBG = Blank("progressBarBG"),
			progressBarTop = Blank("progressBarTop"), progressBarCentre = Blank("progressBarCentre"), healthBarBG = Blank("healthBarBG"),
			healthBarTop = Blank("healthBarTop"), victoryButton = Blank("victoryButton", 256, 64), loseButton = Blank("loseButton", 256, 64) };
		gui.guiSkin = Skin("labelRight");
		gui.progressBar = new GameGUI.ProgressBarProperties { width = 0.3f, height = 0.05f, padding = 0.02f, iconSize = 0.1f, numberOffset = 0.05f, fontSize = 0.04f };
		gui.healthBarProperties = new GameGUI.HealthBarProperties { healthBarWidth = 0.06f, healthBarHeight = 0.01f, healthBarYOffset = 0.04f };

		new GameObject("DebugGUI").AddComponent<DebugGUI>().bShowDebugGUI = true;
	}

	static GameObject UnitPrefab(string name)
	{
		GameObject prefab = Host.MakePrefab(name);
		prefab.AddComponent<Unit>();
		return prefab;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	/// <summary>
	/// Only the name and size are kept; the 4 by 4 default holds no pixels.
	/// </summary>
	static Texture2D Blank(string name, int width = 4, int height = 4)
	{
		return new Texture2D(width, height) { name = name };
	}

	static GUISkin Skin(string customStyle)
	{
		return new GUISkin { customStyles = new GUIStyle[] { new GUIStyle { name = customStyle } } };
	}
}
