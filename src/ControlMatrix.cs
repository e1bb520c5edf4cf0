using UnityEngine;

/// <summary>
/// Player1 touch input. It draws six columns of four buttons, builds the 24 waypoints under them,
/// and handles aiming and firing abilities.
/// </summary>
public class ControlMatrix : MonoBehaviour {
	
	//The skin to apply to the GUI (all info buttons).
	//Colours and image textures are stored in here. 
	public GUISkin guiSkin;
	public GUISkin debugGUISkin;
	public bool bDebug; //Debug, switch between each skin

	//Button textures.
	public Texture respawnButtonTexture;

	//GUI padding and width constants.
	private float unitButtonWidth;
	private float unitButtonHeight;
	private float utilityButtonWidth;
	private float buttonWidthStep;
	private float verticalPadding;
	
	//Each waypoint prefabs, and scripts to help with various calculations.
	//Each "waypoint" is basically an invisible labelled area (square) that the player taps on to initiate an action.
	//The lable dictates what action will take place, and whether to move on to the next stage of input.
	//For intance, pressing forward, will place that unit in the forward waypoint position. But an utiilty unit is also that waypoint set.
	//How we format waypoints is by their parent container in the scene hierarchy. 
	
	public GameObject waypointGO;
	
	private GameObject waypointContainer;
	public Waypoint[] waypointScript;

	//Vars to help determine the states in which an action may need to be made.
	private bool bUseAbilityActive;
	public SelectModes selectMode;

	//Button columns.
	int[] buttonColumnPos = {0, 1, 4, 10, 13,15};

	//Vars to determine the ground plane (used to work out where to spawn able waypoint objects).
	private Plane groundPlane;

	//Targeting objects
	private GameObject targetingObject;
	private Projector targetingProjector;
	private Vector3 targetingPos;
	private Waypoint actionWaypoint;

	//Temp var to track the array position ONLY when creating the waypoints. 
	private int wpArrayPos;
	public enum SelectModes
	{
		SelectUnit, DragUnit, UseAbility
	}
	
	private float checkScreenSizeCooldown = 1;

	// Use this for initialization
	void Start () {
	
		//Create the ground plane. 
		groundPlane = new Plane(Vector3.up, Vector3.zero); 
		
		//Alloc the button array index space only.
		waypointScript = new Waypoint[24];

		//Work out the button dimensions, and also give us the unit width var to 
		//use when creating waypoints. 
		GetButtonSizes();

		//Now we know the waypoints, instantiate and store them.
		CreateWaypoints();

		targetingObject = GameObject.Find("TargetingObject");
		targetingProjector = targetingObject.GetComponentInChildren<Projector>();
		targetingProjector.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
	
		//Debug, restart level with esc
		if(Input.GetKey(KeyCode.Escape))
		{
			// Reloads the scene by name, so a scene called "BeginGame" must be in the build.
			Application.LoadLevel("BeginGame");
		}

		//Some hacky code to ensure that the game works across different resolutions.
		//Trying to make the game easy to port to mobile, so trying alot of things
		//on PC first.
		checkScreenSizeCooldown -= Time.deltaTime;

		// Button sizes are recalculated once a second, so a resolution change shows up within that
		// time. Waypoints already placed in the world are not moved.
		if(checkScreenSizeCooldown < 0)
		{
			GetButtonSizes();
			checkScreenSizeCooldown = 1;
		}

		//Update vars.
		if(bUseAbilityActive)
		{

			//If the mouse is on the right hand side of the screen 
			//("virtually" mirrored controls), then use the ability mode - so that we are using our single finger to 
			//test fire our ability.
			//
			//Imagine if the buttons were to the right of the screen with a single finger to the left
			//- Operating properly when you're not used to it. This recreates that experience with virtual buttons. 
			//We need to tell the ControlMatrix to not go into drag and drop mode and an ability firing mode. 
			//The control system pretty much needs to know for sure we want to fire the ability.

			if(Input.mousePosition.x > Screen.width*0.5f)
			{
				// While an ability is pending, the cursor in the right half of the screen switches
				// to aiming; in the left half it stays on selecting units.
				selectMode = SelectModes.UseAbility;
			}else
			{
				selectMode = SelectModes.SelectUnit;
			}
		}else
		{
			selectMode = SelectModes.SelectUnit;
		}

		//Strategy plan input control.
		//Firstly - are we targetting mode?
		if(selectMode == SelectModes.UseAbility)
		{
			//This causes an error when the ability button click emits a touchUP
			//Straight away.
			if(GameController.instance.gameState != GameController.GameStates.End && GameController.instance.gameState != GameController.GameStates.Start)
			{
				Ray MyRay = Camera.main.ScreenPointToRay(Input.mousePosition);
				
				float distanceFromPlane;
				// If the ray misses the ground plane, the last hit point is kept.
				if (groundPlane.Raycast(MyRay, out distanceFromPlane)) { 
					targetingPos = MyRay.GetPoint(distanceFromPlane); 
				} 
			
				targetingObject.transform.position = targetingPos;
				targetingProjector.enabled = true;
				
				// Fires while the button is held, not only on the press, so the first frame in aim
				// mode can fire straight away.
				if(Input.GetButton("Fire1"))
				{
					selectMode = SelectModes.SelectUnit;
					bUseAbilityActive = false;

					//Fire the action. 
					actionWaypoint.WaypointAction(targetingObject);

					//Deselect all waypoints, targetted unit has been attacked.
					foreach (Waypoint wp in waypointScript) 
					{
						wp.DeselectWaypoint();
					}
				}
			}
		}else if(selectMode == SelectModes.SelectUnit)
		{
			//Hiding the ground plane
			targetingProjector.enabled = false;
		}
	}
	
	void OnGUI()
	{
		GUI.skin = bDebug == true? debugGUISkin : guiSkin;

		//Ok draw the buttons. 
		if(GameController.instance.gameState == GameController.GameStates.Start || GameController.instance.gameState == GameController.GameStates.End)
			return;

		for(int i = 0; i < buttonColumnPos.Length; i++)
		{
			//Don't touch widths in function loop. Well that's my opinion at least.
			//Perform a quick check to make sure.
			float w = unitButtonWidth;
			// First and last columns are drawn at half width.
			if(i == 0 || i == buttonColumnPos.Length - 1)
			{
				w = utilityButtonWidth;
			}

			DrawButtonColumn(i, buttonColumnPos[i], w);
		}
	}
	
	void GetButtonSizes()
	{
		//This should maintain fairly consistent button sizes across a diff
		//set of resolutions.
		unitButtonWidth = Screen.width/8f;
		unitButtonHeight = Screen.height/4.5f;
		utilityButtonWidth = Screen.width/16f;

		buttonWidthStep = Screen.width/16f;

		//Verical padding, so we don't get stuck with the education logo
		verticalPadding = Screen.height/18f;

	}

	/// <summary>
	/// Draws one column of four buttons. Returns true only when a unit in column 1 or 2 was
	/// selected for an ability; columns 3–5 are drawn but do nothing when clicked here.
	/// </summary>
	bool DrawButtonColumn(int columnID, int posInt, float width)
	{
		for(int i = 0; i < 4; i++)
		{
			//Straight up - button. Used as a spawn button/respawn. 
			GUIStyle adjustBtn = guiSkin.GetStyle("Button");

			if(columnID == 0)
			{
				adjustBtn = guiSkin.GetStyle("SpawnButton");
			}
			
			//Set origin at the very top of the screen.
			if(GUI.Button(new Rect(buttonWidthStep* (posInt), 
			                       verticalPadding + (unitButtonHeight * i), width, 
			                       unitButtonHeight), " ", adjustBtn))
			{
				//Free the game controller from performing logic when necessary. (When
				//it comes to the cpu player, this will prove useful. 
				if(selectMode == SelectModes.SelectUnit)
				{
					//Using an off the wall increment naming convention now that we have a column of buttons.
					
					if(columnID == 2 || columnID == 1)
					{
						// Index is column × 4 + row, matching the fill order in CreateWaypoints:
						// column 1 row 2 gives index 6.
						actionWaypoint = waypointScript[(columnID * 4) + i];
						
						//Don't allow if there is no unit
						//deployed on the button. 
						if(actionWaypoint.currentPositionedUnit == null)
							return false;
						
						// Selecting the same waypoint again deselects it, and that leaves ability
						// mode.
						WaypointSelect(actionWaypoint);
						bUseAbilityActive = actionWaypoint.bActiveWaypoint;
						return true;
					}
					
					if(columnID == 0)
					{
						actionWaypoint = waypointScript[(columnID * 4) + i];
						//(Not needed, as spawning units does not use the ability action system yet).
						WaypointSelect(actionWaypoint);
					}
				}
			
			}
		}
		
		return false;
	}

	/// <summary>
	/// Selecting one waypoint deselects all the others. Selecting an already active one toggles it
	/// off.
	/// </summary>
	void WaypointSelect(Waypoint aWaypoint)
	{
		//Unselected? Visual feedback?
		if(!aWaypoint.bActiveWaypoint)
		{
			//Bit of a paradox going on here. Was having a problem
			//when declaring the foreach statement in void start. 
			//Was causing a null exception - errr.
			foreach(Waypoint wp in waypointScript)
			{
				if(wp != aWaypoint)
				{
					wp.DeselectWaypoint();
				}
			}
			aWaypoint.WaypointSelect();
		}else
		{
			aWaypoint.DeselectWaypoint();
			selectMode = SelectModes.SelectUnit;
		}
	}

	void CreateWaypoints()
	{

		//Create another wrapper for the world...
		waypointContainer = new GameObject();
		waypointContainer.name = "_Waypoints";

		//Need to loop the columns so that we can initialise the columns of buttons	
		//while sending the buttonID's and column ID's to the waypoint script,
		for(int i = 0; i < buttonColumnPos.Length; i++)
		{
			float curWidth = unitButtonWidth;
			if(i == 0 || i == buttonColumnPos.Length - 1)
			{
				curWidth = utilityButtonWidth;
			}
		
			//Replication of the function above, as we need the
			//position from the viewpoint calcs.
			for(int j = 0; j < 4; j++)
			{
				
				//Determine screen position. 
				float xPos = buttonWidthStep * (buttonColumnPos[i]) + (curWidth/2f);
				// Rows are mirrored with 3 - j: GUI y counts from the top but screen rays count
				// from the bottom, so GUI row j lines up with waypoint row j.
				float yPos = verticalPadding + (unitButtonHeight * (3-j)) + (unitButtonHeight/2f);
				
				Ray MyRay = Camera.main.ScreenPointToRay(new Vector2(xPos, yPos));
                
				float distanceFromPlane;
				Vector3 worldPoint = new Vector3(0f,0f,0f);

				// A miss leaves the waypoint at the world origin.
				if(groundPlane.Raycast(MyRay, out distanceFromPlane)) { 
					worldPoint = MyRay.GetPoint(distanceFromPlane); 
				}
				
				//Ok spawn the unit in scene
				GameObject spawnedWaypoint = (GameObject)Instantiate(waypointGO, 
				                                 worldPoint, 
				                                 Quaternion.identity);
				
				//Parent
				spawnedWaypoint.transform.parent = waypointContainer.transform;

				//Store waypoint properties.
				Waypoint wp = spawnedWaypoint.GetComponent<Waypoint>();
				// Column and row are stored as x and y.
				wp.waypointID = new Vector2(i, j);
				
				// Columns 2 and 3 are left with the prefab's default type.
				if(i == 0 || i == 5)
				{
					wp.waypointType = Waypoint.WaypointTypes.Utility;
				}
				
				if(i == 1 || i == 4)
				{
					wp.waypointType = Waypoint.WaypointTypes.Back;
				}
				
				// Columns 3 to 5 belong to Player2; the rest keep the prefab's default owner.
				if(i > 2)
				{
					wp.SetOwner(Waypoint.Owners.Player2);
				}

				waypointScript[wpArrayPos] = wp;
				waypointScript[wpArrayPos].InitialiseWaypoint();
				wpArrayPos++;
			}

		}

		// The AI is created only after all 24 waypoints exist, because its Initialise searches for
		// them by tag.
		GameController.instance.PostWaypointInitialise();
	}
}
