/*
 * Spawns crates from a shuffled queue of prefabs at a fixed interval, up to a cap on living items.
 * Each spawned item reports its claim back through OnItemClaim, which frees a slot. The queue is
 * rebuilt whenever it runs empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemSpawnController : MonoBehaviour {
    
    [Header("Spawn Settings")]
    public Item[] spawnableItemsPrefabs;
    public GameObject spawnLocationsContainer;
    public float spawnRate = 3;
    public int maxSpawnsAlive = 8;
    public int itemSpread = 4;
    private Queue<Item> itemQueue;
    private bool canSpawn;
    private List<Item> curSpawnedItems;
    private float curSpawnRate;
    private List<Collider> spawnAreaList;


    private void Start() {
        // GetComponentsInChildren also includes a collider on the container itself.
        spawnAreaList = new List<Collider>(spawnLocationsContainer.GetComponentsInChildren<Collider>());

        curSpawnedItems = new List<Item>();
        itemQueue = new Queue<Item>();
        curSpawnRate = spawnRate;
        canSpawn = true;
        
        GenerateItemQueue();
        
    }
    
    /// <summary>
    /// Each refill holds every prefab in a balanced, shuffled order.
    /// </summary>
    void GenerateItemQueue() {
        var itemList = ShuffleList(PopulateItemList());
        for (int i = 0; i < itemList.Count; i++) {
            itemQueue.Enqueue(itemList[i]);
        }
    }

    List<Item> PopulateItemList() {
        // With 8 allowed and 3 prefabs, this gives 8 + 8 % 3 = 10 entries, cycled as 0,1,2,0,… An
        // empty prefab array throws, because of modulo by zero.
        int itemCount = maxSpawnsAlive + maxSpawnsAlive % spawnableItemsPrefabs.Length;
        List<Item> list = new List<Item>();
        int prefabIndex = 0;

        for (var i = 0; i < itemCount; i++) {
            list.Add(spawnableItemsPrefabs[prefabIndex]);
            if (prefabIndex == spawnableItemsPrefabs.Length -1) prefabIndex = 0; else prefabIndex++;
        }

        return list;
    }

    /// <summary>
    /// This empties the input list. It moves a random remaining element into the result until none
    /// are left.
    /// </summary>
    List<T> ShuffleList<T>(List<T> inputList) { // Shuffle generic list with any kind of object Type
        List<T> randomList = new List<T>();
        System.Random r = new System.Random();
        int randomIndex = 0;
        while (inputList.Count > 0) {
            randomIndex = r.Next(0, inputList.Count);
            randomList.Add(inputList[randomIndex]);
            inputList.RemoveAt(randomIndex);
        }

        return randomList; //return the new random list
    }
 
    void Update() {

        curSpawnRate -= Time.deltaTime;

        // While the cap is reached, the timer is not reset and keeps going below zero. The next
        // spawn therefore happens as soon as a slot frees.
        if (curSpawnRate <= 0f && curSpawnedItems.Count < maxSpawnsAlive) { // Checks time before spawning next item
            
            if (itemQueue.Count == 0) {
                GenerateItemQueue();
            }
            
            if (canSpawn) {
                Item itemPrefab = itemQueue.Dequeue();
                curSpawnedItems.Add(SpawnItemPrefab(itemPrefab));
                curSpawnRate = spawnRate; // Resets the spawn rate
            }

        }


        // This clears canSpawn at the cap, and OnItemClaim sets it again.
        if (canSpawn && !(curSpawnedItems.Count < maxSpawnsAlive))
            canSpawn = false;
    }
    
    /// <summary>
    /// Picks a random x,z inside the area bounds, with y lifted by this controller's scale. If no
    /// collider lies within itemSpread of that point, it retries recursively in another random
    /// area.
    /// </summary>
    Vector3 SpawnLocation(Item item, int spawnAreaIndex) { // randomly looks for random spawn location within  a set bounding box
        Vector3 spawnLocation = Vector3.one;
        var spawnArea = spawnAreaList[spawnAreaIndex].bounds;
        float yOffset = transform.localScale.y;
        
        spawnLocation = new Vector3(Random.Range(spawnArea.min.x, spawnArea.max.x), spawnAreaList[spawnAreaIndex].transform.position.y + yOffset, Random.Range(spawnArea.min.z, spawnArea.max.z));
        
        
        if (!Physics.CheckSphere(spawnLocation, itemSpread)) {
            spawnLocation = SpawnLocation(item, Random.Range(0, spawnAreaList.Count));
        }
        return spawnLocation;
    }

    /// <summary>
    /// Each spawned item's isClaimed event calls this method.
    /// </summary>
    public void OnItemClaim(Item item) {
        curSpawnedItems.Remove(item);
        canSpawn = true;
    }

    Item SpawnItemPrefab(Item item){ // Spawn a new Item
        // The item is placed at Vector3.one first, then moved to the chosen location.
        var newItem = Instantiate(item, Vector3.one, Quaternion.identity);
        var rndAreaIndex = Random.Range(0, spawnAreaList.Count);
        
        newItem.transform.position = SpawnLocation(newItem, rndAreaIndex);
        newItem.gameObject.name = "Crate " + spawnAreaList[rndAreaIndex].gameObject.name;
        newItem.isClaimed.AddListener(OnItemClaim);
        return newItem;
    }
}
