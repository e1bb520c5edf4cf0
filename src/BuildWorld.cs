using UnityEngine;

/// <summary>
/// Holds per-level slot counts. levelStats is never created here, so it is null unless something
/// assigns it.
/// </summary>
public class BuildWorld : MonoBehaviour {

	public LevelStats levelStats;
	public class LevelStats
	{
		public int verticalUnitSlots = 4;
		public int horizontalUnitSlots = 4;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
