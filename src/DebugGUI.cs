/*
 * Shows, while bShowDebugGUI is set, each player's unit names as stacked text labels: player 1
 * down the left edge, player 2 down the right, with active units first and inactive ones below
 * them. Start copies the four list references from GameController.instance, so OnGUI shows
 * whatever those same list objects hold each frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class DebugGUI : MonoBehaviour {

    public bool bShowDebugGUI;

    public List<GameObject> P1AList;
    public List<GameObject> P1IList;
    public List<GameObject> P2AList;
    public List<GameObject> P2IList;

    public GUIStyle activeStyle;
    public GUIStyle inactiveStyle;

    public float listItemHeight = .05f;
    public float listItemWidth = .1f;

	void Start ()
    {
        P1AList = GameController.instance.Player1ActiveUnits;
        P1IList = GameController.instance.Player1InactiveUnits;
        P2AList = GameController.instance.Player2ActiveUnits;
        P2IList = GameController.instance.Player2InactiveUnits;
	}

	
	void Update () {
	}

    void OnGUI()
    {

        if (bShowDebugGUI)
        {
            UnitListItem(0, 0, P1AList, activeStyle); //player 1 active units
            // The inactive column starts one row below the last active name; e.g. 3 active units,
            // row height 0.05 and a screen 800 high gives 3 × 40 = 120 pixels.
            UnitListItem(0, P1AList.Count * (listItemHeight * Screen.height), P1IList, inactiveStyle); //player 1 inactive units - stack below active ones

            // Subtracting one column width from the screen width puts the column flush against the
            // right edge.
            UnitListItem(Screen.width - (listItemWidth * Screen.width), 0, P2AList, activeStyle); //player 2 active units
            UnitListItem(Screen.width - (listItemWidth * Screen.width), P2AList.Count * (listItemHeight * Screen.height), P2IList, inactiveStyle); //player 2 inactive units - stack below active ones
        }
    }

    void UnitListItem(float xPos, float position, List<GameObject> goList, GUIStyle style)
    {
        int i = 0;
        foreach (GameObject go in goList)
        {
            // Row i sits i row heights below position; sizes are fractions of the live screen
            // size, so the layout follows a resize.
            GUI.Label(new Rect(xPos, (i * (listItemHeight * Screen.height)) + position, listItemWidth * Screen.width, listItemHeight * Screen.height), go.name, style);
            i++;
        }
    }
}
