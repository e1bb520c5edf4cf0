using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Computer opponent for Player2. Spawns units on a timer, periodically aims an ability from a
/// forward waypoint at a random Player1 unit, and tops units up when it falls below three on the
/// field.
/// </summary>
public class AIPlayerController : MonoBehaviour {
	
	//Events
	//================
	public static AIPlayerController instance;							//Static instance reference to this script.

	//==============================
	//Private vars.
	//==============================
	GameObject[] allWaypoints;
	
	GameObject targetingObject;		// The object that will be moved when the AI is thinking about an action.
	bool bAiming = false;				// Is this AI "sizing" up the player?
	Projector targetingVis;				// The visual ability targetting object.
	Vector3 finalTargetingPos;
	
	//Stored waypoints to use.
	Waypoint[] ForwardWaypoints = new Waypoint[4];
	/// <summary>
	/// Each set holds at most four waypoints; a fifth Player2 waypoint of one type would throw an
	/// index error in Initialise.
	/// </summary>
	Waypoint[] BackWaypoints = new Waypoint[4];
	Waypoint[] UtilityWaypoints = new Waypoint[4];
	
	//===========================
	//Public vars.
	//===========================
	
	public float abilityActionDelay = 4.0f;			// How many seconds will elapse after an ability actions occurs?
	public float actionThinkTime = 1.0f;			// How many seconds will the AI "think" for before performing an action?
	public float respawnUnitDelay = 4.0f;			// How long will the AI wait before spawning a unit?

    /// <summary>
    /// Starts at 8 so the first spawn waits eight seconds; after that the gap is respawnUnitDelay,
    /// or one second after a unit dies.
    /// </summary>
    private float respawnDelayCooldown = 8.0f;
    private float abilityActionCooldown = 4.0f; // How many seconds will elapse after an ability actions occurs?

    public float targetingObjectMoveSpeed = 10; // How fast will the targeting object move when moving to select an action target?

	// Use this for initialization
	void Awake () {
		instance = this;	
	}

	/// <summary>
	/// Must run after the waypoints exist, which is why GameController calls it from
	/// PostWaypointInitialise rather than Awake.
	/// </summary>
	public void Initialise()
	{
		allWaypoints = GameObject.FindGameObjectsWithTag("waypoint");

		//Parse all waypoints. 
		int i = 0;
		int j = 0;
		int k = 0;

		// Only Player2 waypoints are kept, split by type. Entries never filled stay null.
		foreach (GameObject wp in allWaypoints) {
			Waypoint script = wp.GetComponent<Waypoint>();

			//Is this a waypoint that we can use (i.e. it belongs to this player?)
			if(script.owner == Waypoint.Owners.Player2)
			{
				//Ok can it be used by this AI?
				if(script.waypointType == Waypoint.WaypointTypes.Forward)
				{
					//Yep! OK we can use this one. 
					ForwardWaypoints[i] = script;
					i++;
				}

				if(script.waypointType == Waypoint.WaypointTypes.Back)
				{
					BackWaypoints[j] = script;
					j++;
				}

				if(script.waypointType == Waypoint.WaypointTypes.Utility)
				{
					UtilityWaypoints[k] = script;
					k++;
				}

			}
		}

		//Get targeting object. 
		targetingObject = GameObject.Find ("TargetingObject_CPU");

		//Get projector.
		targetingVis = targetingObject.GetComponentInChildren<Projector>();
		// Hidden until an ability is actually being aimed.
		targetingVis.enabled = false;
	}

	// Update is called once per frame
	void Update () {

		//Decrement cooldowns. 
        abilityActionCooldown -= Time.deltaTime;

        respawnDelayCooldown -= Time.deltaTime;

		//Cooldown for spawning units. 
		if(respawnDelayCooldown < 0)
		{
			// SpawnUnit is called even when no utility waypoint is free, so it relies on
			// SelectWaypoint finding one.
			SpawnUnit ();
			respawnDelayCooldown = respawnUnitDelay;
		}
		
		//Cooldown for ability actions. 
		if(abilityActionCooldown < 0)
		{
			// The ability is only attempted when both sides have units, so SelectTarget is not
			// called with an empty Player1 list from here.
			if(GameController.instance.Player1ActiveUnits.Count > 0 && GameController.instance.Player2ActiveUnits.Count > 0)
			{
				StartCoroutine("UseActionAbility");
			}
			// The timer resets even when no ability was started, so a skipped turn costs a full
			// delay.
			abilityActionCooldown = abilityActionDelay;
		}
		
		//Are we aiming?
		if(bAiming)
		{
			//Ok move the targeting object to where we want it. 
			Vector3 mvDir = Helpers.instance.GetDirection(targetingObject.transform.position, finalTargetingPos, Helpers.GetDirectionReturnTypes.nDirection);
			// Movement stops within 0.1 units of the target. A speed high enough to pass that band
			// in one frame would make the object overshoot and oscillate.
			float dist = (targetingObject.transform.position - finalTargetingPos).magnitude;
			
			//Have we reached our destination?
			if(dist > 0.1f)
			{
				targetingObject.transform.position += (mvDir * Time.deltaTime * targetingObjectMoveSpeed);
			}else
			{
				bAiming = false;
			}
		}

		//Check if we have less than 3 units on the field - if so deploy some more units (basically a catchup system).
		if(GameController.instance.Player2ActiveUnits.Count < 3)
		{
			// Runs every frame while below three units, so it keeps spawning until the count
			// recovers.
			PanicSpawn ();
		}
	}
	
	void MoveTargetingObject(Vector3 pos)
	{
		targetingObject.transform.position = pos;
	}

	//Panic spawn means that the Ai feel the need to spawn more units at 
	//adjacent utility waypoints.
	void PanicSpawn()
	{
		// With 8 max and 2 active this asks for 6 spawns in one frame, each picking a random
		// utility waypoint.
		int diff = Globals.MAX_ACTIVE_UNITS - GameController.instance.Player2ActiveUnits.Count;
		for(int i = diff; i > 0; i--)
		{
			SpawnUnit ();
		}
	}

	void SpawnUnit()
	{
		//Ok, search for an utility waypoint that isn't being used.
		Waypoint utilWaypoint = SelectWaypoint(UtilityWaypoints);
		utilWaypoint.WaypointSelect ();
	}
	
	/// <summary>
	/// Selects an occupied forward waypoint, shows the aim projector, waits, then fires at the
	/// chosen Player1 unit and resets the aim state.
	/// </summary>
	IEnumerator UseActionAbility()
	{
		//Next get a waypoint that has a unit in it. 
		Waypoint waypointToAction = SelectWaypoint(ForwardWaypoints);

		if(waypointToAction != null)
		{
			waypointToAction.WaypointSelect ();
			targetingVis.enabled = true;
			bAiming = true;
			
			//Select target logic 
			GameObject target = SelectTarget();
			// Taken before the wait, so the aim heads for where the target stood then. The action
			// itself uses the target's current position.
			finalTargetingPos = target.transform.position;

			//Make the AI seem like it's thinking about the action first. 
			yield return new WaitForSeconds(actionThinkTime - (actionThinkTime * 0.75f));
			yield return new WaitForSeconds(actionThinkTime);

			MoveTargetingObject(target.transform.position);
			waypointToAction.WaypointAction(target);

			//Reset vars.
			targetingVis.enabled = false;
			// The targeting object is snapped onto the target first, so WaypointAction sees it in
			// place, and only then reset to the origin.
			bAiming = false;
			targetingObject.transform.position = Vector3.zero;
			waypointToAction.DeselectWaypoint();
		}
	}

	/// <summary>
	/// Brings the next spawn forward to about one second from now.
	/// </summary>
	public void Event_UnitDied()
	{
		//A unit has been killed. 
		//Wake up!
		respawnDelayCooldown = 1.0f;
	}
	
	GameObject SelectTarget()
	{
		//Always select a random target. 
		if(GameController.instance.Player1ActiveUnits.Count < 1)
		{
			// Callers must handle null when Player1 has no active units.
			return null;
		}

		int rndIndex = Random.Range(0, GameController.instance.Player1ActiveUnits.Count);
		return GameController.instance.Player1ActiveUnits[rndIndex];
	}
	
	/// <summary>
	/// Returns a random usable waypoint from the set, or null if none qualifies. Utility waypoints
	/// always qualify; forward ones only with a unit in them; back ones never.
	/// </summary>
	Waypoint SelectWaypoint(Waypoint[] waypointSet)
	{
		//Search for an waypoint that is available. 
		List<Waypoint> vacantWaypoints = new List<Waypoint>();
		Waypoint rndWaypoint = null;

		foreach (Waypoint wp in waypointSet) {
			//If it's an utility waypoint - it's always available
			if(wp.waypointType == Waypoint.WaypointTypes.Utility)
			{
				// Every candidate is deselected while being collected, not just the one that gets
				// picked.
				wp.DeselectWaypoint();
				vacantWaypoints.Add (wp);
			}
			
			//Is it a forward waypoint with a unit positioned in it?
			if(wp.waypointType == Waypoint.WaypointTypes.Forward)
			{
				if(wp.currentPositionedUnit != null)
				{
					wp.DeselectWaypoint();
					vacantWaypoints.Add (wp);
				}
			}
		}

		//Random.
		if(vacantWaypoints.Count > 0)
		{
			rndWaypoint = vacantWaypoints[Random.Range(0,vacantWaypoints.Count)];
		}

		return rndWaypoint;
	}
}
