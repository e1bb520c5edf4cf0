using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Game state, unit bookkeeping per player, respawn points and the win check.
/// </summary>
public class GameController : MonoBehaviour 
{
	//Events
	//================
	public static GameController instance;				// Statud instance reference of the Game Controller script.
	public enum GameStates{Start, Active, BeginEnd, End};
	//========================
	//Public vars.
	//========================
	public float preGameCountdown;						// How many seconds until the Units will be awakened.
	/// <summary>
	/// The lists are filled through AddUnit and ActivateDeactivateUnit, which take the player as
	/// the strings "Player1" or "Player2". Any other string changes nothing.
	/// </summary>
	public List<GameObject> Player1Units;				// References to all units added to the game, or deaded units (not pooled units).
	public List<GameObject> Player2Units;				// 
	public List<GameObject> Player1ActiveUnits;			// Active on the battlefield units
	public List<GameObject> Player2ActiveUnits;			// 
	public List<GameObject> Player1InactiveUnits;		// Inactive (dead or pooled) units.
	public List<GameObject> Player2InactiveUnits;		// 
	public List<Waypoint> Player1FreeWaypoints;	
	public List<Waypoint> Player2FreeWaypoints;	
	public List<GameObject> AllActiveUnits;				// All of the active units.
	public int Player1RespawnPoints;					// Respawn points for player 1.
	public int Player2RespawnPoints;					// Respawn points for player 2.	
	public GameObject EffectContainer;					// Containers that help group Units and Projectiles in the scene hierarchy. 
	public GameObject UnitContainer;					// 
	public bool bPlayer2isCPU;							// Toggle Player2 between human controlled, or AI controlled.
	public bool bPlayer1isWinner;						// This is used to track the victory cinematic system - who wins.
	public GameObject AIControllerGO;					// Prefab GameObject of the CPU controller; can use different controllers
														// For different sorts of CPU Players. 
	//===========================
	//Private vars.
	//===========================
	public GameStates gameState;						// Track the game state.
	private AIPlayerController aiScript;

	public float preGameDelay = 5.0f;					// How many seconds until the Units will be awakened.

	void Awake()
	{
		instance = this;		
	}
	
	// Use this for initialization
	void Start () {
	
		//Create container.
		GameObject container = new GameObject();
		// Only named here; no reference to it is kept.
		container.name = "ProjectileContainer";

		EffectContainer = new GameObject();
		EffectContainer.name = "EffectContainer";

		UnitContainer = new GameObject();
		UnitContainer.name = "UnitContainer";

		Player1RespawnPoints = Globals.MAX_RESPAWN_POINTS;
		Player2RespawnPoints = Globals.MAX_RESPAWN_POINTS;

		preGameCountdown = preGameDelay;

		//Delay when starting the game, so that it seems like a countdown
		StartCoroutine(PreGameActive());
	}

	IEnumerator PreGameActive()
	{
		// Units are only woken once the delay has passed. Units added to AllActiveUnits after that
		// point are not woken here.
		yield return new WaitForSeconds(preGameDelay);
		SetGameState(GameStates.Active);

		//Wake the units.
		foreach (GameObject go in AllActiveUnits) {
			Unit u = go.GetComponent<Unit>();
			u.WakeUnit ();
		}
	}

	public void SetGameState(GameController.GameStates state)
	{
		gameState = state;
	}


	public void PostWaypointInitialise()
	{
		//Instantiate CPU controller for player 2.
		if(bPlayer2isCPU)
		{
			GameObject cpu = (GameObject)Instantiate(AIControllerGO, transform.position, Quaternion.identity);
			cpu.name = AIControllerGO.name;
			aiScript = cpu.GetComponent<AIPlayerController>();
			aiScript.Initialise();
		}
	}

	public void AddRemoveFreeWaypoint(Waypoint waypoint, string playerStr, bool isAdd)
	{
		if(playerStr == "Player1")
		{
			if(isAdd)
			{
				Player1FreeWaypoints.Add(waypoint);
			}else
			{
				Player1FreeWaypoints.Remove(waypoint);
			}
		}else if(playerStr == "Player2")
		{
			if(isAdd)
			{
				Player2FreeWaypoints.Add(waypoint);
			}else
			{
				Player2FreeWaypoints.Remove(waypoint);
			}
		}else
		{
			print ("LOST IN TRANSLATION. THE STRING IS APPARENTLY: " + playerStr);
		}
	}
	
	public void AddUnit(GameObject unit, string playerStr)
	{
		if(playerStr == "Player1")
		{
			Player1Units.Add (unit);
		}else if(playerStr == "Player2")
		{
			Player2Units.Add (unit);
		}else
		{
			print ("LOST IN TRANSLATION. THE STRING IS APPARENTLY: " + playerStr);
		}
	}

	/// <summary>
	/// Moves a unit between a player's active and inactive lists. A deactivation that leaves that
	/// player with no active units and no respawn points ends the game with that player as the
	/// loser.
	/// </summary>
	public void ActivateDeactivateUnit(GameObject unit, string playerStr, bool isAdd)
	{
		if(playerStr == "Player1")
		{
			if(isAdd)
			{
				Player1ActiveUnits.Add(unit);
				AllActiveUnits.Add (unit);
				Player1InactiveUnits.Remove(unit);
			}else
			{
				Player1ActiveUnits.Remove (unit);
				AllActiveUnits.Remove(unit);
				Player1InactiveUnits.Add (unit);

				//Is the units active units count 0? If so, then this 
				//player wins - because the other player has no more 
				//units on the field. 
				if(Player1ActiveUnits.Count < 1 && Player1RespawnPoints < 1)
				{
					EndGame (playerStr);
				}
			}
		}
		
		if(playerStr == "Player2")
		{
			if(isAdd)
			{
				Player2ActiveUnits.Add(unit);
				AllActiveUnits.Add (unit);
				Player2InactiveUnits.Remove(unit);
			}else
			{
				Player2ActiveUnits.Remove (unit);
				AllActiveUnits.Remove(unit);
				Player2InactiveUnits.Add (unit);

				//Tell the CPU that there is a spot available. 
				if(bPlayer2isCPU)
				{
					//Sit there wondering around until this function is called.
					AIPlayerController.instance.Event_UnitDied();
				}

				//Is the units active units count 0? If so, then this 
				//player wins - because the other player has no more 
				//units on the field. 
				if(Player2ActiveUnits.Count < 1 && Player2RespawnPoints < 1)
				{
					EndGame (playerStr);
				}
			}
		}
	}

	/// <summary>
	/// Returns the last inactive unit of that player, or null if there is none. Any string other
	/// than "Player1" reads Player2's list.
	/// </summary>
	public GameObject GetPooledUnit(string playerStr)
	{
		//Get a pooled unit, if there is one to return. 
		GameObject foundUnit = null;

		//This isn't efficient in the current state, but 
		//with a mobile/browser game, we have very few projectiles/effect
		//objects in the world at any one time. 

		if(playerStr == Unit.Owners.Player1.ToString())
		{
			// The loop keeps only the final element, so it returns the last item in the list.
			foreach (GameObject go in Player1InactiveUnits) {
				foundUnit = go;
			}
			return foundUnit;
		}

		foreach (GameObject go in Player2InactiveUnits) {
			foundUnit = go;
		}

		return foundUnit;
	}
	
	void BeginEndGame()
	{
		//Give the loser of the game a chance to shine.. If they were getting 
		//an awful beating.
		SetGameState(GameStates.BeginEnd);
	}

	/// <summary>
	/// loser must be "Player1" or "Player2". Any other string leaves bPlayer1isWinner unchanged.
	/// </summary>
	void EndGame(string loser)
	{
		SetGameState(GameStates.End);
		if(loser == "Player1")
		{
			bPlayer1isWinner = false;
		}else if(loser == "Player2")
		{
			bPlayer1isWinner = true;
		}
		
		//Get all units, if they aren't the loser, then stop them and tell
		//them everything is fine and dandy.
		foreach (GameObject go in AllActiveUnits) {
			Unit unit = go.GetComponent<Unit>();
			// Compares the owner enum name against the loser string, so the enum names must match
			// "Player1" and "Player2" exactly.
			if(unit.owner.ToString() != loser)
			{
				unit.BeginVictory();
			}
		}

		print(loser + " has lost the game!");
	}

	public void DeductRespawnPoint(string playerStr, int amt)
	{
		//So that we can perform an action (process or waypoint) we can call this
		//function in order to spend respawn resources. 

		//Also identify which player to take away resources from. 
		if(playerStr == "Player1")
		{
			Player1RespawnPoints -= amt;
		}

		if(playerStr == "Player2")
		{
			Player2RespawnPoints -= amt;
		}

		//Make sure nothing silly is happenning.
		//Oh actually, I remember checking the cooldown values on the waypoints themselves.. 
		//Back in best interest to retain this method as "Armour".
		Player1RespawnPoints = Mathf.Clamp(Player1RespawnPoints, 0, Globals.MAX_RESPAWN_POINTS);
		Player2RespawnPoints = Mathf.Clamp(Player2RespawnPoints, 0, Globals.MAX_RESPAWN_POINTS);
	}
	
	// Update is called once per frame
	void Update () {

		if(gameState == GameStates.Start)
		{
			preGameCountdown -= Time.deltaTime;
		}
	}
}
