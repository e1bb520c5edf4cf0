using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Object pool keyed by prefab name. pooledObjects[i] holds the idle instances of objectPrefabs[i],
/// so prefab names must be unique.
/// </summary>
public class ObjectPoolManager : MonoBehaviour {

    public static ObjectPoolManager instance;

    //Get a list of all of the prefabs
    public GameObject[] objectPrefabs;

    //Instance tracker.
    private int[] instCounter;
    public List<GameObject>[] pooledObjects;

    //Empty game object that serves simply as a object to parent the pooled objects to.
    protected GameObject objectContainer;

    public List<GameObject> testList;
    public int testListInt;

    public int[] amountToBuffer;
    public int defaultBufferAmount = 3;

    void Awake()
    {
        instance = this;
    }

	// Use this for initialization
	void Start () 
    {
        objectContainer = new GameObject("ObjectPool"); 
        // Idle objects sit far below the play area as well as being inactive.
        objectContainer.transform.position = new Vector3(0, -9999, 0);

        //Ok, prefabs are stored in the inspector, each one stores its own pool, and each pool is indexed with the main prefabs array. 

        //Init pool arrays by the size of the prefab list. 
        pooledObjects = new List<GameObject>[objectPrefabs.Length];

        instCounter = new int[objectPrefabs.Length];
        int i = 0;
        foreach (GameObject go in objectPrefabs)
        {
            
            pooledObjects[i] = new List<GameObject>();
			
			//Clamp the index to the length of the array, so that we don't get an out of bounds exception.
			//Trying to keep our buffer array to the length of our inspector exported array objects.
	        int bufferAmount  = 0;

			// Prefabs with no matching amountToBuffer entry get defaultBufferAmount copies: with 5
			// prefabs and 3 entries, the last two get 3 each.
			if(i < amountToBuffer.Length)
			{
				bufferAmount = amountToBuffer[i];
			}else
			{
				bufferAmount = defaultBufferAmount;
			}

            for (int x = 0; x < bufferAmount; x++)
            {
                GameObject obj = Instantiate(go) as GameObject;
                // The name is reset so it matches the prefab; PoolObject finds an object's pool by
                // this name.
                obj.name = go.name;
                PoolObject(obj);
            }

            i++;
        }
	}

    void Update()
    {
        // Throws if testListInt is outside the prefab array.
        testList = pooledObjects[testListInt];
    }

    /// <summary>
    /// Finds an object by name and gets by that from the pool.
    /// </summary>
    /// <param name="objectType">The name of the object to find</param>
    /// <param name="onlyPooled">Should we instantiate more or 
    /// just work out of the pool</param>
    /// <returns></returns>
    public GameObject GetObjectForType(string objectType, bool onlyPooled)
    {
        for (int i = 0; i < objectPrefabs.Length; i++)
        {
            //Basically holds the reference to the prefabs,
            //Check the name of the object prefab with our requested 
           //type in a string. If it's the same, get it out of the idle pool!
            GameObject prefab = objectPrefabs[i];
            if (prefab.name == objectType)
            {
                // Takes the oldest idle object first.
                if (pooledObjects[i].Count > 0)
                {
                    GameObject pooledObj = pooledObjects[i][0];
                    pooledObjects[i].RemoveAt(0);
                    //Remove it's parent also.. if we don't overtable
                    //will cause errors.
                    pooledObj.transform.parent = null;
                    pooledObj.SetActive(true);
                    return pooledObj;
                }
                else if (!onlyPooled)
                {
                    // A new instance made here is not counted in the pool until it is returned
                    // through PoolObject.
                    GameObject projObj = Instantiate(objectPrefabs[i]) as GameObject;
                    instCounter[i]++;
                    print(instCounter[i] + " " + objectType + "s added to object pool.");
                    projObj.name = objectType;
                    return projObj;
                }
                else
                {
                    // With onlyPooled set and the pool empty, the result is null.
                    break;
                }
            }
                
        }
        // Also null when no prefab has that name.
        return null;
    }

    public void PoolObject(GameObject obj)
    {
        for (int i = 0; i < objectPrefabs.Length; i++)
        {  
            // An object whose name matches no prefab is ignored: it stays active and is not
            // pooled.
            if (objectPrefabs[i].name == obj.name)
            {
                //Add it to the generic list
                //for its respective type.
                obj.SetActive(false);
                obj.transform.parent = objectContainer.transform;
                obj.transform.localPosition = Vector3.zero;
                pooledObjects[i].Add(obj);
                return;
            }
        }
        
    }

}
