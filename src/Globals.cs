/*
 * Globals.cs
 * 
 * Script containing all of the global references and variables.
*/

using UnityEngine;

public class Globals : MonoBehaviour 
{
	
	//Public vars.
	public static Globals instance;
	public GameObject[] SoldierTeamClasses;
	public GameObject[] WizardTeamClasses;

	public GameObject[] AIPlayerController;
	
	/// <summary>
	/// Static, so shared by every Globals instance and kept across scene loads.
	/// </summary>
	public static int MAX_ACTIVE_UNITS = 8;
	/// <summary>
	/// Overwritten from respawnPoints in Start. GameController reads it in its own Start, so the
	/// value it sees depends on which Start runs first.
	/// </summary>
	public static int MAX_RESPAWN_POINTS = 100;
	public Players currentPlayer;
	public DeviceStats deviceStats;

	public int respawnPoints = 100;

	//Nice and easy access to the two players that use the game. 
	//Useful, because each player type will have a faction, and have their own rules for sub-classes.
	//I.E each faction will have unique effects for 
	//different units.
	public enum Players
	{
		Player1, Player2
	}

	public class DeviceStats
	{
		public float screenSizeX;
		public float screenSizeY;
	}
	
	void Awake()
	{
		instance = this;	
	}

	// Use this for initialization
	void Start () {
	
		//Cap the max respawning points.
		MAX_RESPAWN_POINTS = respawnPoints;

	}
	
	// Update is called once per frame
	void Update () {
	}
}
