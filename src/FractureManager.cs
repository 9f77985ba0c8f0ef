/*
 * Keeps exactly one live copy of a prefab as a child of this object. The copy is spawned in Awake
 * and rebuilt by ResetChunks, which destroys the previous copy first.
 */
using UnityEngine;

public class FractureManager : MonoBehaviour 
{
    public GameObject instancePrefab;

    private GameObject _currentInstance;
    // Use this for initialization
	void Awake () 
    {
       SpawnInstance();
	}

    void Start()
    {
    }
	
    void Update()
    {
    }

    // For Reparo
    public void ResetChunks()
    {
        SpawnInstance();
    }

    private void SpawnInstance()
    {
        // Deactivating the template keeps the prefab object itself hidden. Copies Instantiate
        // makes from it start inactive, which is why they are activated explicitly once placed.
        instancePrefab.SetActive(false);
        if (_currentInstance != null) {
            Destroy (_currentInstance);
        }
        
        if (instancePrefab != null) 
        {
            _currentInstance = Instantiate(instancePrefab, transform.position, Quaternion.identity) as GameObject;
        }
        
        if (_currentInstance != null) 
        {
            _currentInstance.transform.parent = transform;
            // The copy is spawned at this object's world position with identity rotation, then
            // takes the prefab's own local rotation under its new parent.
            _currentInstance.transform.localRotation = instancePrefab.transform.localRotation;
            _currentInstance.SetActive(true);
        }
    }
}
