using UnityEngine;

/// <summary>
/// Keeps one scene instance per particle prefab and moves it to wherever an effect is needed. Two
/// requests for the same effect in one frame share that single instance.
/// </summary>
public class ParticleSystemManager : MonoBehaviour {

	public static ParticleSystemManager instance;
	public GameObject[] ParticlePrefabs;

	public GameObject[] managedParticleGOs;
	public ParticleSystem[] managedParticleSystems;
	/// <summary>
	/// Only counts during Start, so the arrays match the order of ParticlePrefabs.
	/// </summary>
	private int psGOCounter;
	private int timesTriggeredThisFrame;
	void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start () {
	
		//Ok parse the particle effects that we have in the array 
		//and setup the gameObjects with their unique particle system names.
		managedParticleSystems = new ParticleSystem[ParticlePrefabs.Length];
		managedParticleGOs = new GameObject[ParticlePrefabs.Length];
		foreach (GameObject particlePrefab in ParticlePrefabs) {
			GameObject obj = (GameObject)Instantiate(particlePrefab, Vector3.zero, 
			                                      Quaternion.identity);
			obj.name = particlePrefab.name;

			//Store references based on the index of our GameObject particle prefabs.
			managedParticleGOs[psGOCounter] = obj;
			// Can be null if the prefab has no ParticleSystem, which would then throw in the
			// lookups below.
			managedParticleSystems[psGOCounter] = obj.GetComponentInChildren<ParticleSystem>(); //We could have the ps in a child. We'll much revert to this method if that doesn't work. 
			obj.transform.parent = gameObject.transform;
			psGOCounter++;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
		//Start reset counter for debugging
		timesTriggeredThisFrame = 0;

	}

	/// <summary>
	/// Matches on the ParticleSystem's own object name, which may be a child's name rather than the
	/// prefab name. An unknown name does nothing.
	/// </summary>
	public void PlayParticleEffect(string effectName, Vector3 pos, Quaternion rot)
	{
		//For use when a one off particle effect needs to be played. 
		timesTriggeredThisFrame++;
		
		//Search for our particle GO
		for (int i = 0; i < managedParticleSystems.Length; i++)
		{
			//Found it. 
			if(managedParticleSystems[i].name == effectName)
			{
				//Assign position to local position. 
				managedParticleGOs[i].transform.position = pos;
				managedParticleGOs[i].transform.rotation = rot;
				// Play restarts the system at its new position, so a second call before it
				// finishes moves the effect already playing.
				managedParticleSystems[i].Play();
			}
		}
	}

	/// <summary>
	/// Emits count particles at once instead of playing the system's normal emission.
	/// </summary>
	public void EmitParticleNumber(string effectName, Vector3 pos, Quaternion rot, int count)
	{
		//For use when a particle effect needs to be emitted a number of times 
		//for every 1 target hit. This function is use used in bursts affects like
		//muzzle flashing. 

		//Search for our particle GO
		for (int i = 0; i < managedParticleSystems.Length; i++)
		{
			//Found it. 
			if(managedParticleSystems[i].name == effectName)
			{
				//Assign position to local position. 
				managedParticleGOs[i].transform.position = pos;
				managedParticleGOs[i].transform.rotation = rot;
				// Emitted particles may stay behind or follow a later move, depending on the
				// system's simulation space.
				managedParticleSystems[i].Emit(count);
			}
		}
	}
}
