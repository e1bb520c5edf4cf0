using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A unit on the board. It stands on one waypoint, acts only while awake and selected, and its
/// ability damages the other player's units around a target. At 0 health it goes back to the pool.
/// </summary>
public class Unit : MonoBehaviour 
{
	public enum Owners{Player1, Player2};
	public Owners owner;

	[System.Serializable]
	public class UnitProperties
	{
		public int respawnCost = 10;					// Respawn points a bought unit costs.
		public float maxHealth = 100.0f;
		public float abilityDamage = 40.0f;				// Damage dealt to each enemy unit within the radius.
		public float abilityRadius = 1.5f;
		public float respawnTime = 1.0f;				// Seconds from placing until the unit is awake.
		public string abilityEffectName = "AbilityHit";	// Particle effect played at the ability's target.
	}
	public UnitProperties unitProperties;

	float health;
	bool bAwake;										// May act.
	bool bSelected;
	Waypoint currentWaypoint;

	// Start runs once per unit made, so a unit reused from the pool is not added again.
	void Start () {
		GameController.instance.AddUnit(gameObject, owner.ToString());
	}

	public void SetOwner(string playerStr)
	{
		if(playerStr == "Player1")
		{
			owner = Owners.Player1;
		}else if(playerStr == "Player2")
		{
			owner = Owners.Player2;
		}
	}

	public void ActivateUnit()
	{
		health = unitProperties.maxHealth;
		gameObject.SetActive(true);
		transform.parent = GameController.instance.UnitContainer.transform;
		GameController.instance.ActivateDeactivateUnit(gameObject, owner.ToString(), true);
	}

	public void SetWaypoint(Waypoint wp)
	{
		currentWaypoint = wp;
		transform.position = wp.transform.position;
	}

	IEnumerator Respawn()
	{
		//A bought unit moves from the utility waypoint to its owner's first free waypoint.
		if(currentWaypoint.waypointType == Waypoint.WaypointTypes.Utility)
		{
			List<Waypoint> freeWaypoints = owner == Owners.Player1 ? GameController.instance.Player1FreeWaypoints : GameController.instance.Player2FreeWaypoints;
			Waypoint wp = freeWaypoints[0];

			currentWaypoint.currentPositionedUnit = null;
			wp.currentPositionedUnit = this;
			GameController.instance.AddRemoveFreeWaypoint(wp, owner.ToString(), false);
			SetWaypoint(wp);
		}

		yield return new WaitForSeconds(unitProperties.respawnTime);

		//Units placed during the countdown are woken by the Game Controller.
		if(GameController.instance.gameState == GameController.GameStates.Active)
		{
			WakeUnit();
		}
	}

	public void WakeUnit()
	{
		bAwake = true;
	}

	public void BeginVictory()
	{
		bAwake = false;
		bSelected = false;
	}

	public void UnitSelect()
	{
		bSelected = true;
	}

	public void UnitDeselect()
	{
		bSelected = false;
	}

	public void UnitAction(GameObject target)
	{
		if(!bSelected || !bAwake)
			return;

		Vector3 targetPos = target.transform.position;
		ParticleSystemManager.instance.PlayParticleEffect(unitProperties.abilityEffectName, targetPos, Quaternion.identity);

		//Loop over a copy, a death changes the list.
		List<GameObject> enemies = owner == Owners.Player1 ? GameController.instance.Player2ActiveUnits : GameController.instance.Player1ActiveUnits;
		foreach (GameObject go in new List<GameObject>(enemies)) {
			if((go.transform.position - targetPos).magnitude <= unitProperties.abilityRadius)
			{
				go.GetComponent<Unit>().TakeDamage(unitProperties.abilityDamage);
			}
		}
	}

	void TakeDamage(float amount)
	{
		health -= amount;

		if(health <= 0.0f)
		{
			Die();
		}
	}

	void Die()
	{
		bAwake = false;
		bSelected = false;

		//Free the waypoint, so the controller can hand it out again.
		currentWaypoint.currentPositionedUnit = null;
		if(currentWaypoint.waypointType != Waypoint.WaypointTypes.Utility)
		{
			GameController.instance.AddRemoveFreeWaypoint(currentWaypoint, owner.ToString(), true);
		}

		gameObject.SetActive(false);
		GameController.instance.ActivateDeactivateUnit(gameObject, owner.ToString(), false);
	}

	public float GetHealth(bool max)
	{
		return max ? unitProperties.maxHealth : health;
	}
}
