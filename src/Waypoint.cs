using UnityEngine;

/// <summary>
/// A board point that can spawn, hold, select and command one unit for its owner. Forward points
/// spawn a free unit at start, Back points start empty, and Utility points spawn a paid unit when
/// clicked.
/// </summary>
public class Waypoint : MonoBehaviour {

    public enum WaypointTypes {Forward, Back, Utility};

    public Vector2 waypointID;
    public enum Owners {Player1, Player2 };
    public Owners owner;

    public GameObject unitPrefab;
    public Unit currentPositionedUnit;

    public bool bActiveWaypoint = false;
    Transform activeGOTrans;

    public WaypointTypes waypointType;

    public Material[] wpVisMats = new Material[2];

    void Start()
    {
        // Update uses the "beacon" child every frame, so that child must exist.
        activeGOTrans = transform.FindChild("beacon");
    }

    void Update()
    {
        if (bActiveWaypoint && GameController.instance.gameState != GameController.GameStates.End)
        {
            activeGOTrans.renderer.enabled = true;
            // 720 degrees per second is two full turns each second while the point is active.
            activeGOTrans.transform.Rotate(Vector3.forward * Time.deltaTime * 720);
        }
        else
        {
            activeGOTrans.renderer.enabled = false;
        }
    }

    public void WaypointSelect() //user has requested info about the waypoint and any units on it
    {
        if (GameController.instance.gameState == GameController.GameStates.Start)
        {
            return;
        }

        // Utility points never keep selection: each click attempts one paid spawn, which is
        // blocked once the game has ended.
        if (waypointType == WaypointTypes.Utility && GameController.instance.gameState != GameController.GameStates.End) //this waypoint holds a new unit to be spawned
        {
            SpawnUnitAtWaypoint(true);
        }

        if (waypointType == WaypointTypes.Back && currentPositionedUnit != null) //there is an active back waypoint with a unit sitting on it
        {
            bActiveWaypoint = true;
            currentPositionedUnit.UnitSelect();
        }

        if (waypointType == WaypointTypes.Forward && currentPositionedUnit != null) //there is an active forward waypoint with a unit sitting on it
        {
            bActiveWaypoint = true;
            currentPositionedUnit.UnitSelect();
        }
    }

    public void WaypointAction(GameObject target) //player has requested a move, attack, etc to this waypoint
    {
        if (currentPositionedUnit == null)
            return;

        // The beacon lights up before the unit type is checked, and only when a unit occupies the
        // point.
        bActiveWaypoint = true;
        if (waypointType == WaypointTypes.Utility)  //not sure if this will ever happen
        {

        }

        if (waypointType == WaypointTypes.Back) //Back waypoint holds a selected unit to move to/attack etc
        {
            // The action is issued before deselecting, so the unit still counts as selected while
            // it handles the target.
            currentPositionedUnit.UnitAction(target); //perform the unit action
            currentPositionedUnit.UnitDeselect();
        }

        if (waypointType == WaypointTypes.Forward) //Forward waypoint holds a selected unit that has moved forward to attack etc
        {
            currentPositionedUnit.UnitAction(target); //perform the unit action
            currentPositionedUnit.UnitDeselect();
        }
    }

    public void InitialiseWaypoint()
    {
        // A point at (1, 2) is named "waypoint12", so (1, 12) and (11, 2) would get the same name.
        name = "waypoint" + waypointID.x + waypointID.y;
        
        if (waypointType == WaypointTypes.Utility) //this waypoint holds a new unit to be spawned
        {
        }

        // Back points register as free so the controller can hand them out. Spawning later
        // unregisters them.
        if (waypointType == WaypointTypes.Back) //this waypoint starts free: register it with the Game Controller
        {
            GameController.instance.AddRemoveFreeWaypoint(this, owner.ToString(), true);
        }

        if (waypointType == WaypointTypes.Forward) //this waypoint holds a unit, tell that unit which waypoint it is
        {
            SpawnUnitAtWaypoint(false);
        }
    }

    /// <summary>
    /// Only spawns when the owner has more than zero respawn points and fewer than MAX_ACTIVE_UNITS
    /// active units. The pool is reused before anything new is instantiated. The waypoint is marked
    /// in use first, even if no unit ends up spawned.
    /// </summary>
    void SpawnUnitAtWaypoint(bool bCosts) //spawn a unit from an inactive waypoint
    {
        GameObject goU = null;

        GameController.instance.AddRemoveFreeWaypoint(this, owner.ToString(), false); //tell Game Controller this waypoint is now in use

        // The respawn check is only greater than zero, not at least the unit's cost, so the
        // deduction below can take the balance under zero.
        if (GameController.instance.Player1RespawnPoints > 0 && owner == Owners.Player1 && GameController.instance.Player1ActiveUnits.Count < Globals.MAX_ACTIVE_UNITS) //player one is attempting to spawn a unit
        {
            //spawn new 
            if (GameController.instance.Player1InactiveUnits.Count < 1) //if we dont have anything in our pool
            {
                // Player 1 units are turned from -right toward forward and player 2 units from
                // +right, so the two sides face opposite ways.
                goU = (GameObject)Instantiate(Globals.instance.SoldierTeamClasses[0], transform.position, Quaternion.FromToRotation(-transform.right, transform.forward));
            }
            else //recycle a unit
            {
                goU = GameController.instance.GetPooledUnit(owner.ToString());
            }
        }

        if (GameController.instance.Player2RespawnPoints > 0 && owner == Owners.Player2 && GameController.instance.Player2ActiveUnits.Count < Globals.MAX_ACTIVE_UNITS) //player two is attempting to spawn a unit
        {
            //spawn new 
            if (GameController.instance.Player2InactiveUnits.Count < 1) //if we dont have anything in our pool
            {
                goU = (GameObject)Instantiate(Globals.instance.WizardTeamClasses[0], transform.position, Quaternion.FromToRotation(transform.right, transform.forward));
            }
            else //recycle a unit
            {
                goU = GameController.instance.GetPooledUnit(owner.ToString());
            }
        }

        if (goU != null) //we have spawned a unit, init
        {
            // The unit is only known to this waypoint after a spawn. If neither player branch ran,
            // currentPositionedUnit keeps its old value.
            currentPositionedUnit = goU.GetComponent("Unit") as Unit; //give this waypoint a reference to the unit

            // Forward points spawn with bCosts false at initialisation, so starting units are
            // free. Utility clicks pass true and pay respawnCost.
            if (bCosts)
                GameController.instance.DeductRespawnPoint(owner.ToString(), currentPositionedUnit.unitProperties.respawnCost); //take off the unit spawn cost

            // Owner and waypoint are set before the Respawn coroutine starts, so that coroutine
            // can rely on them.
            currentPositionedUnit.SetOwner(owner.ToString());
            currentPositionedUnit.ActivateUnit();
            currentPositionedUnit.SetWaypoint(this);
            currentPositionedUnit.StartCoroutine("Respawn");

            GameController.instance.AddRemoveFreeWaypoint(this, owner.ToString(), false); //tell Game Controller this waypoint is now in use
        }
    }

    public void SetOwner(Owners o)
    {
        // The renderers are gathered before the owner changes. Every child renderer, the beacon
        // included, gets the owner's material.
        Renderer[] objectRenderers = GetComponentsInChildren<Renderer>(); //get an array of all renderers on the waypoint (so we can set the owner's material)
        owner = o;

        if (owner == Owners.Player1)
        {
            foreach (Renderer r in objectRenderers)
            {
                r.material = wpVisMats[0];
            }
        }
        else if (owner == Owners.Player2)
        {
            foreach (Renderer r in objectRenderers)
            {
                r.material = wpVisMats[1];
            }
        }
    }

    public void DeselectWaypoint() //called by GameController when a unit has been deselected
    {
        // During the pre-game countdown selection is frozen, so deselect leaves everything as it
        // is.
        if (GameController.instance.gameState == GameController.GameStates.Start)
            return;

        if(currentPositionedUnit!=null)
            currentPositionedUnit.UnitDeselect();

        bActiveWaypoint = false;
    }
}
