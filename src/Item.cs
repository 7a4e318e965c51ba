using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ItemEvent : UnityEvent<Item>{}
public class droppedEvent : UnityEvent<Item>{}

/// <summary>
/// Base crate: it bursts on Pickup, announces the claim, and destroys itself two seconds later.
/// </summary>
public class Item : MonoBehaviour {

    public UnityEvent<Item> isClaimed = new ItemEvent(); // This lets you add function to an event type
    public int spawnLocationIndex; // Index for which cube to use as spawn location
    internal ParentReference parentReference;
    private Vector3 maxBounce = new Vector3(1.01f, 1.01f, 1.01f);
    private Vector3 initialScale;
    private int bounceAmount = 6;
    private float deathTimer = 12;
    private float curDeathTime;
    private float bounceSpeed = 2.1f;

    private Color endColor = new Color(255, 5, 5, .5f);
    private Color startColor = new Color(255, 5, 5, 0.1f);
    private bool sound = false; // Bool to check if breaking sound has been played
    
    // Start is called before the first frame update
    void Start() {
        parentReference = GetComponent<ParentReference>();
        initialScale = transform.localScale;
        curDeathTime = deathTimer;
        sound = false;
    }

    public virtual void Pickup() { // Explode when collider with player
        gameObject.GetComponentInChildren<Rigidbody>().AddExplosionForce(1, transform.position, 1 , 0.5f);
        // Fires before the two-second delay, so the spawner frees the slot at pickup time.
        isClaimed.Invoke(this);
        StartCoroutine(DeSpawn());

    }

    IEnumerator DeSpawn() { // destroys the gameobject after 2 seconds
        yield return new WaitForSeconds(2);
        Destroy(gameObject);
    }

    /// <summary>
    /// The flag limits the break sound to the first collision of this item.
    /// </summary>
    void OnCollisionEnter(Collision collision) { // Breaking sound
        if (sound == false) {
            AudioController.Play("Crate destruction");
            sound = true;
        }
    }

    /// <summary>
    /// Dropping listeners here leaves no subscriber holding onto a destroyed item.
    /// </summary>
    void OnDestroy() {
        StopAllCoroutines();
        isClaimed.RemoveAllListeners();
    }
}
