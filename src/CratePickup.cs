/*
 * Tracks which rocket crate types reach this object and shows a matching progress part for each.
 * When the number of distinct types equals the target count, it fires a completion event that
 * hides the parts and starts collection over. Start must run first because it creates the list and
 * subscribes the handlers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ItemCollectorEvent : UnityEvent<List<RocketCrate.CrateType>>{ // Called in the onAllCratesCollected event
}

public class ItemCollectEvent : UnityEvent<RocketCrate>{ // Called in the onCratesCollected event
}

public class ItemCollector : MonoBehaviour {
    
    [SerializeField]private List<RocketCrate.CrateType> collectedCrates;
    [SerializeField]private List<RocketCrate.CrateType> crateTypesToCollect;
    [SerializeField]private List<GameObject> progressRocketParts;
    
    [SerializeField] public UnityEvent<List<RocketCrate.CrateType>> allCratesCollected = new ItemCollectorEvent();
    public UnityEvent<RocketCrate> OnCrateCollect = new ItemCollectEvent();

    // Start is called before the first frame update
    void Start() {
        // Replaces any list set in the Inspector, so collection starts empty.
        collectedCrates = new List<RocketCrate.CrateType>();

        allCratesCollected.AddListener(OnAllCratesCollected);
        OnCrateCollect.AddListener(OnCrateCollected);
    }
    
    /// <summary>
    /// The parameter hides the field, so the log reports the list that was passed in. The field
    /// gets a fresh empty list, so any crate type counts again afterwards.
    /// </summary>
    private void OnAllCratesCollected(List<RocketCrate.CrateType> collectedCrates) {
        this.collectedCrates = new List<RocketCrate.CrateType>();
        foreach (var part in progressRocketParts) {
            part.SetActive(false);
        }
        
        Debug.Log("Collected All crates " + collectedCrates.Count);
    }

    private void OnCrateCollected(RocketCrate collectedCrate) {
        // Parts are indexed by type: 0 TOP, 1 MIDDLE, 2 BOTTOM. With any other count, only a
        // warning is logged.
        if (progressRocketParts.Count == 3) {
            switch (collectedCrate.crateType) {
                case RocketCrate.CrateType.TOP:
                    progressRocketParts[0].SetActive(true);
                    Debug.Log("CrateType.TOP");
                    break;
                case RocketCrate.CrateType.MIDDLE:
                    progressRocketParts[1].SetActive(true);
                    Debug.Log("CrateType.MIDDLE");
                    break;
                case RocketCrate.CrateType.BOTTOM:
                    progressRocketParts[2].SetActive(true);
                    Debug.Log("CrateType.BOTTOM");
                    break;
            }
        } else {
            Debug.LogWarning("Error progressParts does not contain all parts");
        }

        Debug.Log("Collected crate: " + collectedCrate.crateType.ToString());
    }

    /// <summary>
    /// This runs every physics step while the objects touch, so the Contains check stops a type
    /// being counted twice. The event fires before Pickup.
    /// </summary>
    void OnCollisionStay(Collision collision) {
        RocketCrate crate = collision.gameObject.GetComponent<RocketCrate>();
        if (crate) {
            if (!collectedCrates.Contains(crate.crateType)) {
                collectedCrates.Add(crate.crateType);
                OnCrateCollect.Invoke(crate);
                crate.Pickup();
                // Only counts are compared. With three types to collect, TOP, MIDDLE and BOTTOM
                // bring the count to 3.
                if (collectedCrates.Count == crateTypesToCollect.Count) allCratesCollected.Invoke(collectedCrates);
            }
        }
        
    }

}
